using LEDDisplayManagement.Helpers;
using System;
using System.Linq;
using System.Text;
using System.Windows;

namespace LEDDisplayManagement.MessageBox
{
    public static class LEDMessageBox
    {
        public delegate void MessageBoxButtonClicked(object sender, LEDMessageBoxResult buttonClicked);
        #region Properties + Variables
        private static LEDMessageBoxResult result = LEDMessageBoxResult.Cancel;
        private static bool isInstanceOpen = false;
        #endregion

        #region Simple signature

        /// <summary>
        /// This signature is to be called to display a default MessageBox with a default title and "Info" icon.
        /// </summary>
        /// <param name="message">The message to be shown.</param>
        /// <returns>Either OK or Cancel</returns>
        public static LEDMessageBoxResult Show(string message)
        {
            OKMessageBox msgBox = new OKMessageBox();
            String caption = LanguageHelper.GetString(StringTable.Information);
            LEDMessageBoxType messageboxType = LEDMessageBoxType.OK;

            return LEDMessageBox.ShowMessage(message, caption, messageboxType, false, false, msgBox);
        }

        /// <summary>
        /// This signature is to be called to display a MessageBox with "Info" icon.
        /// </summary>
        /// <param name="message">The message to be shown.</param>
        /// <param name="caption">The caption to be set as the titlebar caption for the MessageBox</param>
        /// <returns>Returns the pressed button. Either OK or Cancel</returns>
        public static LEDMessageBoxResult Show(string message, string caption)
        {
            OKMessageBox msgBox = new OKMessageBox();            
            LEDMessageBoxType messageboxType = LEDMessageBoxType.OK;

            return LEDMessageBox.ShowMessage(message, caption, messageboxType, false, false, msgBox);
        }

        /// <summary>
        ///  This signature is to be called to display a MessageBox of LEDMessageBoxType type with a default title and "Info" icon.
        /// </summary>
        /// <param name="message">The message to be shown.</param>
        /// <param name="messageboxType">Type of LEDMessageBoxType. Either OK, OKCancel, YesNo, YesNoCancel or StartClose</param>
        /// <returns>If pressed OK - returns OK; On pressed outside Message Box - returns Cancel; Otherwise based on the type of LEDMessageBoxType pressed where the LEDMessageBoxType might be OK, Cancel, Yes, No, Close or Start</returns>
        public static LEDMessageBoxResult Show(string message, LEDMessageBoxType messageboxType)
        {
            OKMessageBox msgBox = new OKMessageBox();
            String caption = LanguageHelper.GetString(StringTable.Information);

            return LEDMessageBox.ShowMessage(message, caption, messageboxType, false, false, msgBox);
        }

        /// <summary>
        /// This signature is to be called to display a MessageBox of LEDMessageBoxType type with "Info" icon.
        /// </summary>
        /// <param name="message">The message to be shown.</param>
        /// <param name="caption">The caption to be set as the titlebar caption for the MessageBox</param>
        /// <param name="messageboxType">Type of LEDMessageBoxType. Either OK, OKCancel, YesNo, YesNoCancel or StartClose</param>
        /// <returns>If pressed OK - returns OK; On pressed outside Message Box - returns Cancel; Otherwise based on the type of LEDMessageBoxType pressed where the LEDMessageBoxType might be OK, Cancel, Yes, No, Close or Start</returns>
        public static LEDMessageBoxResult Show(string message, string caption, LEDMessageBoxType messageboxType)
        {
            return LEDMessageBox.Show(message, caption, messageboxType, false);
        }

        /// <summary>
        /// This signature is to be called to display a MessageBox of LEDMessageBoxType types with "Info" icon.
        /// </summary>
        /// <param name="message">The message to be shown.</param>
        /// <param name="caption">The caption to be set as the titlebar caption for the MessageBox</param>
        /// <param name="messageboxType">Type of LEDMessageBoxType. Either OK, OKCancel, YesNo, YesNoCancel or StartClose</param>
        /// <param name="setTopmost">Sets this messagebox as the topmost window in the ZOrder</param>
        /// <returns>If pressed OK - returns OK; On pressed outside Message Box - returns Cancel; Otherwise based on the type of LEDMessageBoxType pressed where the LEDMessageBoxType might be OK, Cancel, Yes, No, Close or Start</returns>
        public static LEDMessageBoxResult Show(string message, string caption, LEDMessageBoxType messageboxType, bool setTopmost)
        {
            return LEDMessageBox.Show(message, caption, messageboxType, setTopmost, false);
        }

        /// <summary>
        /// This signature is to be called to display a MessageBox of LEDMessageBoxType type with "Info" icon.
        /// </summary>
        /// <param name="message">The message to be shown.</param>
        /// <param name="caption">The caption to be set as the titlebar caption for the MessageBox</param>
        /// <param name="messageboxType">Type of LEDMessageBoxType. Either OK, OKCancel, YesNo, YesNoCancel or StartClose</param>
        /// <param name="setTopmost">Sets this messagebox as the topmost window in the ZOrder</param>
        /// <param name="setStartupLocationManual">Sets the Position of this messagebox to the current position of the Owner window, where the owner is the window that calls this method</param>
        /// <returns>If pressed OK - returns OK; On pressed outside Message Box - returns Cancel; Otherwise based on the type of LEDMessageBoxType pressed where the LEDMessageBoxType might be OK, Cancel, Yes, No, Close or Start</returns>
        public static LEDMessageBoxResult Show(string message, string caption, LEDMessageBoxType messageboxType, bool setTopmost, bool setStartupLocationManual)
        {
            OKMessageBox msgBox = new OKMessageBox();

            return LEDMessageBox.ShowMessage(message, caption, messageboxType, setTopmost, setStartupLocationManual, msgBox);
        }

        #endregion

        /// <summary>
        /// Used by each expanded method above. Assigns a value that results from pressing the OK or Cancel button
        /// </summary>
        /// <param name="message">The message to be shown.</param>
        /// <param name="caption">The caption to be set as the titlebar caption for the MessageBox</param>
        /// <param name="messageboxType">Type of LEDMessageBoxType. Either OK, OKCancel, YesNo, YesNoCancel or StartClose</param>
        /// <param name="setTopmost">Sets this messagebox as the topmost window in the ZOrder</param>
        /// <param name="setStartupLocationManual">Sets the Position of this messagebox to the current position of the Owner window, where the owner is the window that calls this method</param>
        /// <param name="msgBox">BasePopupWindow For this Message Box</param>
        /// <returns>The result of the Message Box</returns>
        private static LEDMessageBoxResult ShowMessage(string message, string caption, LEDMessageBoxType messageboxType, bool setTopmost, bool setStartupLocationManual, BasePopupWindow msgBox)
        {
            // If Instance is not visible.
            if (!isInstanceOpen)
            {
                result = LEDMessageBoxResult.Cancel;

                isInstanceOpen = true;

                BasePopupWindow placeholder = msgBox;

                switch (messageboxType)
                {
                    case LEDMessageBoxType.Close:
                        msgBox = new OKMessageBox(message, caption, (sender, b) => { result = b; });
                        (msgBox as OKMessageBox).SetButtonContent(LanguageHelper.GetString(StringTable.Close));
                        break;
                    case LEDMessageBoxType.OKCancel:
                        msgBox = new OKCancelMessageBox(message, caption, (sender, b) => { result = b; });
                        break;
                    case LEDMessageBoxType.YesNoCancel:
                        msgBox = new YesNoCancelMessageBox(message, caption, (sender, b) => { result = b; });
                        break;
                    case LEDMessageBoxType.StartClose:
                        msgBox = new StartCloseMessageBox(message, caption, (sender, b) => { result = b; });
                        break;
                    case LEDMessageBoxType.ApplyCancel:
                        msgBox = new ApplyCancelMessageBox(message, caption, (sender, b) => { result = b; });
                        break;
                    case LEDMessageBoxType.YesNo:
                        if (setStartupLocationManual && msgBox.Owner != null)
                            msgBox = new YesNoMessageBox(msgBox.Owner, msgBox.Owner.Left, msgBox.Owner.Top, message, caption, (sender, b) => { result = b; });
                        else
                            msgBox = new YesNoMessageBox(message, caption, (sender, b) => { result = b; });
                        break;
                    default:
                        if (setStartupLocationManual)
                            msgBox = new OKMessageBox(msgBox.Owner, message, caption, (sender, b) => { result = b; });
                        else
                            msgBox = new OKMessageBox(message, caption, (sender, b) => { result = b; });
                        break;
                }
                placeholder.Close();

                if (setTopmost)
                    msgBox.Topmost = true;

                if (setStartupLocationManual)
                    msgBox.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;

                msgBox.ShowDialog();

                isInstanceOpen = false;

                return result;
            }
            else
            {
                msgBox.Close();
                return LEDMessageBoxResult.Cancel;
            }
        }

        /// <summary>
        /// This signature is to be called to display a MessageBox of LEDMessageBoxType types with "Info" icon, on the center of the Owner window
        /// </summary>
        /// <param name="owner">The Owner of the window where by this messagebox will be the center</param>
        /// <param name="message">The message to be shown.</param>
        /// <param name="caption">The caption to be set as the titlebar caption for the MessageBox</param>
        /// <param name="messageboxType">Type of LEDMessageBoxType. Either OK, OKCancel, YesNo, YesNoCancel or StartClose</param>
        /// <param name="setTopmost">Sets this messagebox as the topmost window in the ZOrder</param>
        /// <param name="setStartupLocationManual">Sets the Position of this messagebox to the current position of the Owner window, where the owner is the window that calls this method</param>
        /// <returns>If pressed OK - returns OK; On pressed outside Message Box - returns Cancel; Otherwise based on the type of LEDMessageBoxType pressed where the LEDMessageBoxType might be OK, Cancel, Yes, No, Close or Start</returns>
        public static LEDMessageBoxResult Show(Window owner, string message, string caption, LEDMessageBoxType messageboxType, bool setTopmost, bool setStartupLocationManual)
        {
            OKMessageBox msgBox = new OKMessageBox();
            msgBox.Owner = owner;

            return LEDMessageBox.ShowMessage(message, caption, messageboxType, setTopmost, setStartupLocationManual, msgBox);
        }
    }
}
