/*
 * Shows and edits a simulated battery's charger, charging and level values through a
 * SimPluginProxy. Each call passes a numeric action code and a text command, such as "level=128",
 * and integer replies are parsed from the returned text. Setting TargetProxy reads the current
 * values into the checkboxes and slider, then subscribes to property-update events. The event
 * handler only queues the changed field name in a locked list and posts OnUpdateSignalReceived to
 * the control's dispatcher, so the controls are changed on the UI thread. Checkbox clicks and
 * slider releases send set commands back.
 */
namespace BatteryPluginControl
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Collections.Generic;
	using SimTargetManagement.Core;
    using System.Windows.Threading;

	/// <summary>
	/// Interaction logic for BatteryUserControl.xaml
	/// </summary>
    [CLSIDAttribute(_proxyId)]
	public partial class BatteryUserControl : System.Windows.Controls.UserControl, IPluginUserControl
	{
        /// <summary>
        /// Each InvokeProxy call takes one of these as its action code. Set codes pair with a
        /// "name=value" command, and Get codes pair with the bare name and return the value as
        /// text.
        /// </summary>
        private enum BatteryActionCode : uint
        {
            SetChargerValid = 0,
            SetCharging = 1,
            SetLevel = 2,
            GetChargerValid = 3,
            GetCharging = 4,
            GetLevel = 5
        }

		static readonly string _pluginName = "Battery Settings";

        /// <summary>
        /// The same id tags the class through its attribute and filters incoming update events in
        /// PluginPropertyUpdateReceived.
        /// </summary>
        const UInt32 _proxyId = 17393116;

        public string PluginName
        {
            get
            {
                return _pluginName;
            }
        }

        public UInt32 PluginId
        {
            get
            {
                return _proxyId;
            }
        }

		/// <summary>
		/// Static, so every instance of this control shares the proxy that was assigned last.
		/// </summary>
		private static SimPluginProxy _simPluginProxy = null;

        public ITargetProxy TargetProxy
		{
			get { return _simPluginProxy; }
            set
            {
                // The cast throws InvalidCastException for an ITargetProxy of any other type. A
                // null value is stored and skips all reads and the subscription.
                _simPluginProxy = (SimPluginProxy)value;
                if (_simPluginProxy != null)
                {
                    int data;
                    string temp;

                    temp = _simPluginProxy.InvokeProxy((uint)BatteryActionCode.GetLevel, "level");
                    if (temp != null && Int32.TryParse(temp, out data))
                    {
                        // The reply is on a 0–255 scale and is turned into the slider's 0–100 by
                        // dividing and truncating. For example, 128 gives 50.19 and becomes 50,
                        // and 255 gives 100.
                        int uiValue = (int)(data / 2.55);
                        _batteryLevelSlider.Value = uiValue;
                    }

                    temp = _simPluginProxy.InvokeProxy((uint)BatteryActionCode.GetChargerValid, "chargerValid");
                    if (temp != null && Int32.TryParse(temp, out data))
                    {
                        if (data == 1)
                        {
                            _attachChargerCheckBox.IsChecked = true;

                            // Charging is read only when the charger is valid. Otherwise both
                            // boxes are cleared without asking.
                            temp = _simPluginProxy.InvokeProxy((uint)BatteryActionCode.GetCharging, "charging");
                            if (temp != null && Int32.TryParse(temp, out data))
                            {
                                if (data == 1)
                                {
                                    _isChargingCheckBox.IsChecked = true;
                                }
                                else
                                {
                                    _isChargingCheckBox.IsChecked = false;
                                }
                            }
                        }
                        else
                        {
                            _attachChargerCheckBox.IsChecked = false;
                            _isChargingCheckBox.IsChecked = false;
                        }
                    }

                    _simPluginProxy.PluginPropertyUpdateReceived += PluginPropertyUpdateReceived;
                }
            }
		}

        /// <summary>
        /// Holds the names of changed fields, which PluginPropertyUpdateReceived adds and
        /// OnUpdateSignalReceived drains. Both lock it. A name queued twice is simply read twice.
        /// </summary>
        List<string> _pendingUpdate = new List<string>();
        /// <summary>
        /// True only while InitializeComponent runs, so slider events raised during XAML loading
        /// send nothing.
        /// </summary>
        private bool _initializing;

        public BatteryUserControl()
		{
            _initializing = true;
			InitializeComponent();
            _initializing = false;
		}

		private void _attachChargerCheckBox_Click(object sender, RoutedEventArgs e)
		{
			if (_simPluginProxy != null)
			{
                if (_attachChargerCheckBox.IsChecked == true)
                {
                    _simPluginProxy.InvokeProxy((uint)BatteryActionCode.SetChargerValid, "chargerValid=1");
                    _isChargingCheckBox.IsEnabled = true;
                }
                else
                {
                    // Unchecking the charger also clears and disables charging and sends
                    // charging=0 after chargerValid=0, so the box and the simulator both end with
                    // no charging.
                    _isChargingCheckBox.IsChecked = false;
                    _isChargingCheckBox.IsEnabled = false;
                    _simPluginProxy.InvokeProxy((uint)BatteryActionCode.SetChargerValid, "chargerValid=0");
                    _simPluginProxy.InvokeProxy((uint)BatteryActionCode.SetCharging, "charging=0");
                } 
			}
		}

		private void _isChargingCheckBox_Click(object sender, RoutedEventArgs e)
		{
			if (_simPluginProxy != null)
			{
                if (_isChargingCheckBox.IsChecked == true)
                {
                    _simPluginProxy.InvokeProxy((uint)BatteryActionCode.SetCharging, "charging=1");
                }
                else 
                {
                    _simPluginProxy.InvokeProxy((uint)BatteryActionCode.SetCharging, "charging=0");
                }
			}
		}

        /// <summary>
        /// For each queued name, fetches a fresh value from the proxy and changes a control only
        /// when it differs from the reply. Names other than the three known fields are ignored. The
        /// list is cleared under the same lock, so the event handler waits until the whole batch is
        /// done.
        /// </summary>
        void OnUpdateSignalReceived(object sender, EventArgs e)
        {
            int value = 0;
            string temp = String.Empty;

            lock (_pendingUpdate)
            {
                foreach (string field in _pendingUpdate)
                {
                    if (field == "charger")
                    {
                        temp = _simPluginProxy.InvokeProxy((uint)BatteryActionCode.GetChargerValid, "chargerValid");
                        if (temp != null && Int32.TryParse(temp, out value))
                        {
                            // A reply of 1 or 0 that already matches the box, or any other number,
                            // leaves the controls as they are.
                            if (value == 1 && _attachChargerCheckBox.IsChecked == false)
                            {
                                _attachChargerCheckBox.IsChecked = true;
                                _isChargingCheckBox.IsEnabled = true;
                            }
                            else if (value == 0 && _attachChargerCheckBox.IsChecked == true)
                            {
                                _attachChargerCheckBox.IsChecked = false;
                                _isChargingCheckBox.IsChecked = false;
                                _isChargingCheckBox.IsEnabled = false;
                            }
                        }
                    }
                    if (field == "charging")
                    {
                        temp = _simPluginProxy.InvokeProxy((uint)BatteryActionCode.GetCharging, "charging");
                        if (temp != null && Int32.TryParse(temp, out value))
                        {
                            if (value == 1 && _isChargingCheckBox.IsChecked == false)
                            {
                                _isChargingCheckBox.IsChecked = true;
                            }
                            else if (value == 0 && _isChargingCheckBox.IsChecked == true)
                            {
                                _isChargingCheckBox.IsChecked = false;
                            }
                        }
                    }
                    if (field == "level")
                    {
                        temp = _simPluginProxy.InvokeProxy((uint)BatteryActionCode.GetLevel, "level");
                        if (temp != null && Int32.TryParse(temp, out value))
                        {
                            int uiValue = (int)(value / 2.55);
                            // Uses the same truncating 0–255 to 0–100 conversion as the initial
                            // read. The slider is assigned only when the value changes.
                            if (uiValue != _batteryLevelSlider.Value)
                            {
                                _batteryLevelSlider.Value = uiValue;
                            }
                        }
                    }
                }
                _pendingUpdate.Clear();
            }
        }

		private void PluginPropertyUpdateReceived(object sender, PluginPropertyChangedEventArgs args)
		{
			string field = args.Field;
			// Events carrying another proxy's id are dropped and queue nothing.
			if (args.ProxyID == _proxyId)
			{
                lock (_pendingUpdate)
                {
                    _pendingUpdate.Add(field);
                }
                // One post goes out per event. A later post can find the list already emptied by
                // an earlier one and then does nothing.
                this.Dispatcher.BeginInvoke(new EventHandler(OnUpdateSignalReceived), DispatcherPriority.Normal, sender, new EventArgs());
			}
        }

        /// <summary>
        /// Sends only when the left button is released, so dragging the slider does not send each
        /// value it passes through.
        /// </summary>
        private void _batteryLevelSlider_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!_initializing)
            {
                int data = (int)Math.Round(_batteryLevelSlider.Value, MidpointRounding.AwayFromZero);
                string temp = ((int)Math.Ceiling(data * 2.55)).ToString();

                if (_simPluginProxy != null)
                {
                    // The slider's 0–100 value, rounded as its box shows it, is sent on the simulator's
                    // 0–255 scale, rounded up so that the reads' division by 2.55 gives it back: a
                    // slider at 49.6, shown as 50, is sent as "level=128".
                    _simPluginProxy.InvokeProxy((uint)BatteryActionCode.SetLevel, "level=" + temp);
                }
            }
        }
	}
}
