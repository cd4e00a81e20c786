// Stands in for the simulator host's library SimTargetManagement.Core, which no registry serves.
namespace SimTargetManagement.Core
{
    using System;

    /// <summary>
    /// Marks a plug-in control with the class id the host knows it by.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CLSIDAttribute : Attribute
    {
        public CLSIDAttribute(uint clsid)
        {
        }
    }
}
