/*
 * Changes a layout group's border colour whenever any of its cabinets becomes or stops being
 * highlighted. On load, a PropertyChanged handler is attached to each DeviceInfo item in Cabinets
 * and recorded in _deviceHandlers. On every change the handler rescans all cabinets and picks one
 * of two brushes. The recorded pairs let the handlers be removed again on reload and on unload.
 */
using LEDDisplayManagement.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for ViewportGradationDeviceLayout.xaml
    /// </summary>
    public partial class ViewportGradationDeviceLayout : UserControl
    {
        /// <summary>
        /// Pairs each device with the exact handler delegate attached to it, because a lambda can
        /// only be unsubscribed with the same delegate instance.
        /// </summary>
        private readonly List<KeyValuePair<DeviceInfo, PropertyChangedEventHandler>> _deviceHandlers = new List<KeyValuePair<DeviceInfo, PropertyChangedEventHandler>>();

        public ViewportGradationDeviceLayout()
        {
            InitializeComponent();
            Unloaded += (s, e) => DetachDeviceHandlers();
        }

        private void DetachDeviceHandlers()
        {
            foreach (var pair in _deviceHandlers)
            {
                pair.Key.PropertyChanged -= pair.Value;
            }
            _deviceHandlers.Clear();
        }

        private void groupBorder_Loaded(object sender, RoutedEventArgs args)
        {
            // Loaded can fire again after an unload, so old subscriptions are dropped first;
            // otherwise a device would carry two handlers.
            DetachDeviceHandlers();
            if (Cabinets.Items.Count == 0)
            {
                return;
            }
            foreach (var item in Cabinets.Items)
            {
                var deviceInfo = item as DeviceInfo;
                if (deviceInfo != null)
                {
                    // To change the border color of the layout when cabinet bolck was selected
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (e.PropertyName == "IsHighlighted" && e.GetType() == typeof(bool))
                        {
                            return;
                        }
                        // Rescans every cabinet rather than using the sender, so the border stays
                        // accented while any other cabinet is still highlighted.
                        List<DeviceInfo> devices = new List<DeviceInfo>();
                        // check if any cabinet control is selected
                        foreach (var cabinet in Cabinets.Items)
                        {
                            var d = cabinet as DeviceInfo;
                            if (d?.IsHighlighted == true)
                            {
                                devices.Add(d);
                            }
                        }
                        // to change the border color
                        Dispatcher.Invoke(() =>
                        {
                            return groupBorder.BorderBrush = devices.Any() ? (Brush)new BrushConverter().ConvertFrom("#3196ff") : (Brush)new BrushConverter().ConvertFrom("#F0F1F2");
                        });

                    };
                    deviceInfo.PropertyChanged += handler;
                    _deviceHandlers.Add(new KeyValuePair<DeviceInfo, PropertyChangedEventHandler>(deviceInfo, handler));
                }
            }

        }
    }
}
