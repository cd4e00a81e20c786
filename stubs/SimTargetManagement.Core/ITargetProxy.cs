// Stands in for the simulator host's library SimTargetManagement.Core, which no registry serves.
namespace SimTargetManagement.Core
{
    /// <summary>
    /// A proxy to a target that the host hands to a plug-in.
    /// </summary>
    public interface ITargetProxy
    {
    }
}
