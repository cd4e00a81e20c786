// Stands in for the simulator host's library SimTargetManagement.Core, which no registry serves.
namespace SimTargetManagement.Core
{
    using System;

    /// <summary>
    /// Tells which plug-in's field of the simulated target changed.
    /// </summary>
    public class PluginPropertyChangedEventArgs : EventArgs
    {
        public PluginPropertyChangedEventArgs(UInt32 proxyId, string field)
        {
            ProxyID = proxyId;
            Field = field;
        }

        public UInt32 ProxyID { get; private set; }

        public string Field { get; private set; }
    }
}
