/*
 * Common part of the dialogs that edit one wrapper data block (dynamic peaking, inverse tone
 * mapping, colour mapping, FPGA settings, HDMI UHD colour). The block is held in Data; the
 * dialogs bind its fields by name through the indexer, e.g. {Binding [nDpOn]}, and a changed
 * field is converted to the field's own type. Import and export save the block as XML through
 * CommonHelper; Load reads it from the current device and Apply writes it to the selected ones.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.MessageBox;

    public abstract class DeviceSettingsVM<T> : ViewModelBase where T : class, new()
    {
        private T data = new T();

        public T Data
        {
            get { return this.data; }
            protected set
            {
                this.data = value ?? new T();
                this.NotifyPropertyChanged("Item[]");
            }
        }

        public object this[string fieldName]
        {
            get
            {
                FieldInfo field = typeof(T).GetField(fieldName);
                return field == null ? null : field.GetValue(this.data);
            }

            set
            {
                FieldInfo field = typeof(T).GetField(fieldName);
                if (field != null)
                {
                    field.SetValue(this.data, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                    this.NotifyPropertyChanged("Item[]");
                }
            }
        }

        /// <summary>
        /// Reads the block of the given device from the wrapper.
        /// </summary>
        protected abstract T Read(DeviceInfo device);

        /// <summary>
        /// Writes the block to the given device; false when the device refused it.
        /// </summary>
        protected abstract bool Write(DeviceInfo device, T value);

        protected void LoadData(DeviceInfo device)
        {
            if (device != null)
            {
                this.Data = this.Read(device);
            }
        }

        /// <summary>
        /// Writes Data to each device and logs the ones that failed; returns the devices that
        /// took it.
        /// </summary>
        protected List<DeviceInfo> ApplyData(IEnumerable<DeviceInfo> devices, string settingName)
        {
            List<DeviceInfo> applied = new List<DeviceInfo>();
            CommonHelper.SetWaitCursor();
            foreach (DeviceInfo device in devices)
            {
                if (this.Write(device, this.data))
                {
                    applied.Add(device);
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, "Failed to set " + settingName + ".", true, true);
                }
            }

            CommonHelper.SetDefaultCursor();
            return applied;
        }

        protected void ImportData()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "XML File (*.xml)|*.xml" };
            if (dialog.ShowDialog() == true)
            {
                T imported = CommonHelper.ImportObjectFromXML<T>(dialog.FileName);
                if (imported == null)
                {
                    LEDMessageBox.Show("The selected file is not valid.");
                    return;
                }

                this.Data = imported;
            }
        }

        protected void ExportData(string settingName)
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog
            {
                Filter = "XML File (*.xml)|*.xml",
                FileName = "LSM_" + settingName.Replace(" ", string.Empty) + "_" + DateTime.Now.ToString(FileConst.FILE_DATETIMESTAMP_FORMAT, CultureInfo.InvariantCulture) + FileConst.FILE_EXTENSION_XML
            };

            if (dialog.ShowDialog() == true)
            {
                LEDMessageBox.Show(CommonHelper.ExportObjectToXML(dialog.FileName, this.data) ? settingName + " data exported successfully." : "Failed to export " + settingName + " data.");
            }
        }
    }
}
