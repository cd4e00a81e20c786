// Stands in for the simulator host's library SimTargetManagement.Core, which no registry serves.
namespace SimTargetManagement.Core
{
    using System;

    /// <summary>
    /// A plug-in panel that the host shows and hands a proxy to its target.
    /// </summary>
    public interface IPluginUserControl
    {
        string PluginName { get; }

        UInt32 PluginId { get; }

        ITargetProxy TargetProxy { get; set; }
    }
}
