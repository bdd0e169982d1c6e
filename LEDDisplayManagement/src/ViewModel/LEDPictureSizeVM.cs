/*
 * LED picture size of the current S-Box: output resolution mode, picture size mode (follow the
 * screen or vertical wall), the picture's width and height, its position and fit-to-screen.
 * SetResolutionMinMax derives the allowed size from the S-Box's output resolution (FHD, UHD or
 * 8K), the orientation and the model, and pulls the size and position into range. The values
 * travel to and from the device as one array: output resolution, size mode, width, height, X,
 * Y, fit-to-screen.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.MessageBox;

    public class LEDPictureSizeVM : ViewModelBase
    {
        /// <summary>
        /// The starting values are the FHD landscape maximum size, with minimums of 0, until
        /// SetResolutionMinMax runs.
        /// </summary>
        private string outputResolution = UIHelpers.DefaultOutputResolution;
        private string ledPictureSize = UIHelpers.DefaultLEDPictureSize;
        private string fitToScreen = UIHelpers.DefaultLEDFitToScreen;
        private int pictureWidth = LEDPictureSizeConstants.RESMAXWIDTHLANDFHD;
        private int pictureHeight = LEDPictureSizeConstants.RESMAXHEIGHTLANDFHD;
        private int positionX;
        private int positionY;
        private int minWidth;
        private int maxWidth = LEDPictureSizeConstants.RESMAXWIDTHLANDFHD;
        private int minHeight;
        private int maxHeight = LEDPictureSizeConstants.RESMAXHEIGHTLANDFHD;

        public List<string> OutputResolutionOptions
        {
            // Recomputed on each get from the current S-Box, so the T60 model gets its own list.
            get { return this.IsModel(ModelCode.eSendBoxT60) ? UIHelpers.OutputResolutionOptionsTizen60 : UIHelpers.OutputResolutionOptions; }
        }

        public List<string> LEDPictureSizeOptions
        {
            get { return UIHelpers.LEDPictureSizeOptions; }
        }

        public List<string> FitToScreenOptions
        {
            get { return UIHelpers.LEDFitToScreenOptions; }
        }

        public string OutputResolution
        {
            get { return this.outputResolution; }
            set { this.SetProperty(ref this.outputResolution, value); }
        }

        public string LEDPictureSize
        {
            get { return this.ledPictureSize; }
            set { this.SetProperty(ref this.ledPictureSize, value); }
        }

        public string FitToScreen
        {
            get { return this.fitToScreen; }
            set { this.SetProperty(ref this.fitToScreen, value); }
        }

        public int PictureWidth
        {
            get { return this.pictureWidth; }
            set { this.SetProperty(ref this.pictureWidth, value); }
        }

        public int PictureHeight
        {
            get { return this.pictureHeight; }
            set { this.SetProperty(ref this.pictureHeight, value); }
        }

        public int PositionX
        {
            get { return this.positionX; }
            set { this.SetProperty(ref this.positionX, value); }
        }

        public int PositionY
        {
            get { return this.positionY; }
            set { this.SetProperty(ref this.positionY, value); }
        }

        public int MinWidth
        {
            get { return this.minWidth; }
            private set { this.SetProperty(ref this.minWidth, value); }
        }

        public int MaxWidth
        {
            get { return this.maxWidth; }
            private set { this.SetProperty(ref this.maxWidth, value); }
        }

        public int MinHeight
        {
            get { return this.minHeight; }
            private set { this.SetProperty(ref this.minHeight, value); }
        }

        public int MaxHeight
        {
            get { return this.maxHeight; }
            private set { this.SetProperty(ref this.maxHeight, value); }
        }

        public void ReadLEDPictureSize()
        {
            DeviceInfo sbox = DeviceInfoHelper.CurrentSBox;
            // No S-Box, a null reply or fewer than seven values leaves the current values
            // untouched.
            int[] values = sbox == null ? null : LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetLEDPictureSize(sbox.IPAddress);
            if (values != null && values.Length >= 7)
            {
                // Takes the first key with this device code that is also in this model's option
                // list, so a code shared by several names resolves to the one this model offers.
                // With no match it falls back to the first option.
                this.OutputResolution = UIHelpers.OutputResolutionDictionaryCombined.FirstOrDefault(x => x.Value == values[0] && this.OutputResolutionOptions.Contains(x.Key)).Key ?? this.OutputResolutionOptions.First();
                // An unknown size mode code falls back to the default mode, and fit-to-screen
                // below does the same with its own default.
                this.LEDPictureSize = UIHelpers.LEDPictureSizeDictionary.FirstOrDefault(x => x.Value == values[1]).Key ?? UIHelpers.DefaultLEDPictureSize;
                this.PictureWidth = values[2];
                this.PictureHeight = values[3];
                this.PositionX = values[4];
                this.PositionY = values[5];
                this.FitToScreen = UIHelpers.LEDFitToScreenDictionary.FirstOrDefault(x => x.Value == values[6]).Key ?? UIHelpers.DefaultLEDFitToScreen;
            }

            // Runs even when the read failed, so the ranges always follow the current S-Box and
            // the values are pulled into them.
            this.SetResolutionMinMax();
        }

        public void SetResolutionMinMax()
        {
            DeviceInfo sbox = DeviceInfoHelper.CurrentSBox;
            // Any size mode other than the default uses the portrait limits.
            bool portrait = this.LEDPictureSize != UIHelpers.DefaultLEDPictureSize;
            bool t65 = this.IsModel(ModelCode.eSendBoxT65);
            // Without an S-Box the FHD limits apply. Resolution values other than 8K and UHD also
            // take the default branch.
            DeviceInfo.DeviceOutputResolutionTypes resolution = sbox == null ? DeviceInfo.DeviceOutputResolutionTypes.FHD : (DeviceInfo.DeviceOutputResolutionTypes)sbox.DeviceOutputResolution;

            switch (resolution)
            {
                // 8K limits depend only on orientation; the model and the output mode are ignored.
                case DeviceInfo.DeviceOutputResolutionTypes.EightK:
                    this.SetRange(
                        portrait ? LEDPictureSizeConstants.RESMINWIDTHPORTAIT8K : LEDPictureSizeConstants.RESMINWIDTHLANDSCAPE8K,
                        portrait ? LEDPictureSizeConstants.RESMINHEIGHTPORTAIT8K : LEDPictureSizeConstants.RESMINHEIGHTLANDSCAPE8K,
                        portrait ? LEDPictureSizeConstants.RESMAXWIDTHPORTAIT8K : LEDPictureSizeConstants.RESMAXWIDTHLANDSCAPE8K,
                        portrait ? LEDPictureSizeConstants.RESMAXHEIGHTPORTAIT8K : LEDPictureSizeConstants.RESMAXHEIGHTLANDSCAPE8K);
                    break;
                case DeviceInfo.DeviceOutputResolutionTypes.UHD_4K:
                    // An individual output mode needs at least a full-HD picture.
                    bool individual = this.OutputResolution != UIHelpers.DefaultOutputResolution && this.OutputResolution != UIHelpers.DefaultOutputResolutionTizen60;
                    // Minimums: the T65 model uses its own values; otherwise an individual output
                    // mode uses orientation-specific 4K minimums, and a default mode uses one
                    // common UHD minimum for both width and height. Maximums depend only on
                    // orientation.
                    this.SetRange(
                        t65 ? LEDPictureSizeConstants.RESMINWIDTHFHDUHDT65 : individual ? (portrait ? LEDPictureSizeConstants.RESMINWIDTHPORTAIT4K : LEDPictureSizeConstants.RESMINWIDTHLANDSCAPE4K) : LEDPictureSizeConstants.RESMINWIDTHHEIGHTUHD,
                        t65 ? LEDPictureSizeConstants.RESMINHEIGHTFHDUHDT65 : individual ? (portrait ? LEDPictureSizeConstants.RESMINHEIGHTPORTAIT4K : LEDPictureSizeConstants.RESMINHEIGHTLANDSCAPE4K) : LEDPictureSizeConstants.RESMINWIDTHHEIGHTUHD,
                        portrait ? LEDPictureSizeConstants.RESMAXWIDTHPORTAITUHD : LEDPictureSizeConstants.RESMAXWIDTHLANDSCAPEUHD,
                        portrait ? LEDPictureSizeConstants.RESMAXHEIGHTPORTAITUHD : LEDPictureSizeConstants.RESMAXHEIGHTLANDSCAPEUHD);
                    break;
                default:
                    // FHD minimums depend only on the model, maximums only on orientation.
                    this.SetRange(
                        t65 ? LEDPictureSizeConstants.RESMINWIDTHFHDUHDT65 : LEDPictureSizeConstants.RESMINWIDTHHEIGHTFHD,
                        t65 ? LEDPictureSizeConstants.RESMINHEIGHTFHDUHDT65 : LEDPictureSizeConstants.RESMINWIDTHHEIGHTFHD,
                        portrait ? LEDPictureSizeConstants.RESMAXWIDTHPORTRAITFHD : LEDPictureSizeConstants.RESMAXWIDTHLANDFHD,
                        portrait ? LEDPictureSizeConstants.RESMAXHEIGHTPORTRAITFHD : LEDPictureSizeConstants.RESMAXHEIGHTLANDFHD);
                    break;
            }
        }

        /// <summary>
        /// Asks for confirmation and writes the values to every selected S-Box; returns the
        /// user's answer (No when the values are out of range).
        /// </summary>
        public LEDMessageBoxResult ApplyLEDPictureSize()
        {
            // Checked against the limits last set by SetResolutionMinMax. Nothing is sent when the
            // size is out of range.
            if (this.PictureWidth < this.MinWidth || this.PictureWidth > this.MaxWidth || this.PictureHeight < this.MinHeight || this.PictureHeight > this.MaxHeight)
            {
                LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, "The picture size must be between {0}x{1} and {2}x{3}.", this.MinWidth, this.MinHeight, this.MaxWidth, this.MaxHeight));
                return LEDMessageBoxResult.No;
            }

            LEDMessageBoxResult result = LEDMessageBox.Show("The LED picture size will be changed. Do you want to continue?", LEDMessageBoxType.YesNo);
            if (result == LEDMessageBoxResult.Yes)
            {
                // Same order as the array read by ReadLEDPictureSize. An unknown or null option
                // name is sent as code 0.
                int[] values =
                {
                    UIHelpers.OutputResolutionDictionaryCombined.ContainsKey(this.OutputResolution ?? string.Empty) ? UIHelpers.OutputResolutionDictionaryCombined[this.OutputResolution] : 0,
                    UIHelpers.LEDPictureSizeDictionary.ContainsKey(this.LEDPictureSize ?? string.Empty) ? UIHelpers.LEDPictureSizeDictionary[this.LEDPictureSize] : 0,
                    this.PictureWidth,
                    this.PictureHeight,
                    this.PositionX,
                    this.PositionY,
                    UIHelpers.LEDFitToScreenDictionary.ContainsKey(this.FitToScreen ?? string.Empty) ? UIHelpers.LEDFitToScreenDictionary[this.FitToScreen] : 0
                };

                // The same array goes to every selected device. A failure is logged and the loop
                // continues, and the user's Yes is still returned.
                foreach (DeviceInfo device in TreeViewVM.GetSelectedDeviceList(false))
                {
                    if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetLEDPictureSize(device.IPAddress, values))
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, "Failed to set LED Picture Size.", true, true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The size is clamped first, and the position is then limited by the remaining space. For
        /// example, with a maximum width of 1920, a width of 1000 and an X of 1500, X is clamped to
        /// 920. Each setter raises its own change notification.
        /// </summary>
        private void SetRange(int minimumWidth, int minimumHeight, int maximumWidth, int maximumHeight)
        {
            this.MinWidth = minimumWidth;
            this.MinHeight = minimumHeight;
            this.MaxWidth = maximumWidth;
            this.MaxHeight = maximumHeight;
            this.PictureWidth = CommonHelper.Clamp(this.PictureWidth, minimumWidth, maximumWidth);
            this.PictureHeight = CommonHelper.Clamp(this.PictureHeight, minimumHeight, maximumHeight);
            this.PositionX = CommonHelper.Clamp(this.PositionX, 0, maximumWidth - this.PictureWidth);
            this.PositionY = CommonHelper.Clamp(this.PositionY, 0, maximumHeight - this.PictureHeight);
        }

        private bool IsModel(ModelCode modelCode)
        {
            // False when no S-Box is current.
            return DeviceInfoHelper.CurrentSBox != null && DeviceInfoHelper.CurrentSBox.ModelCode == modelCode;
        }
    }
}
