// Stands in for the simulator host's library SimTargetManagement.Core, which no registry serves.
namespace SimTargetManagement.Core
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One plug-in's proxy to the simulated target: a request "name=value" keeps the value under
    /// that name and reports the change; a request "name" returns the kept value, or null when
    /// none was set.
    /// </summary>
    public class SimPluginProxy : ITargetProxy
    {
        private readonly UInt32 _proxyId;

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public SimPluginProxy(UInt32 proxyId)
        {
            _proxyId = proxyId;
        }

        public event EventHandler<PluginPropertyChangedEventArgs> PluginPropertyUpdateReceived;

        /// <summary>
        /// The action code is not needed here: the request alone says what to do.
        /// </summary>
        public string InvokeProxy(uint actionCode, string request)
        {
            int equals = request.IndexOf('=');
            if (equals < 0)
            {
                string value;
                return _values.TryGetValue(request, out value) ? value : null;
            }

            string name = request.Substring(0, equals);
            _values[name] = request.Substring(equals + 1);

            // The panel watches "charger" for chargerValid and every other field under its own name.
            string field = name == "chargerValid" ? "charger" : name;
            EventHandler<PluginPropertyChangedEventArgs> handler = PluginPropertyUpdateReceived;
            if (handler != null)
            {
                handler(this, new PluginPropertyChangedEventArgs(_proxyId, field));
            }
            return null;
        }
    }
}
