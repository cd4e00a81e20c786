namespace BatteryPluginControl.Example
{
    using System;
    using System.Windows;
    using SimTargetManagement.Core;

    /// <summary>
    /// Does the host's part: creates the panel, hands it a proxy to the simulated target and
    /// shows it in a window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            BatteryUserControl panel = new BatteryUserControl();
            panel.TargetProxy = new SimPluginProxy(panel.PluginId);
            Window window = new Window
            {
                Title = panel.PluginName,
                Content = panel
            };
            new Application().Run(window);
        }
    }
}
