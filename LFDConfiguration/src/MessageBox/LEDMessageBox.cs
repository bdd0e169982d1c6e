/*
 * Shows the application's own message boxes modally and returns which button the user pressed.
 * Every public Show overload builds a placeholder OKMessageBox and hands it to ShowMessage.
 * ShowMessage picks the window class from the box type, wires a callback that stores the clicked
 * button in the shared result field, and blocks on ShowDialog. The static isInstanceOpen flag
 * allows only one box at a time.
 */
using LEDDisplayManagement.Helpers;
using System.Windows;

namespace LEDDisplayManagement.MessageBox
{
    public static class LEDMessageBox
    {
        /// <summary>
        /// Signature of the callback each box raises with the button the user pressed.
        /// </summary>
        public delegate void MessageBoxButtonClicked(object sender, LEDMessageBoxResult buttonClicked);

        /// <summary>
        /// Shared across calls: each callback writes here, and ShowMessage returns the value after
        /// the dialog closes.
        /// </summary>
        private static LEDMessageBoxResult result = LEDMessageBoxResult.Cancel;
        /// <summary>
        /// Set while a box is shown; a call that arrives during that time gets Cancel instead of a
        /// second box.
        /// </summary>
        private static bool isInstanceOpen = false;

        public static LEDMessageBoxResult Show(string message)
        {
            BasePopupWindow msgBox = new OKMessageBox();
            var caption = "Notice";
            LEDMessageBoxType messageboxType = LEDMessageBoxType.OK;
            return ShowMessage(message, caption, messageboxType, false, false, msgBox);
        }

        public static LEDMessageBoxResult Show(string message, string caption)
        {
            BasePopupWindow msgBox = new OKMessageBox();
            LEDMessageBoxType messageboxType = LEDMessageBoxType.OK;
            return ShowMessage(message, caption, messageboxType, false, false, msgBox);
        }

        public static LEDMessageBoxResult Show(string message, LEDMessageBoxType messageboxType)
        {
            BasePopupWindow msgBox = new OKMessageBox();
            var caption = "Notice";
            return ShowMessage(message, caption, messageboxType, false, false, msgBox);
        }

        public static LEDMessageBoxResult Show(string message, string caption, LEDMessageBoxType messageboxType)
        {
            BasePopupWindow msgBox = new OKMessageBox();
            return ShowMessage(message, caption, messageboxType, false, false, msgBox);
        }

        public static LEDMessageBoxResult Show(string message, string caption, LEDMessageBoxType messageboxType, bool setTopmost)
        {
            BasePopupWindow msgBox = new OKMessageBox();
            return ShowMessage(message, caption, messageboxType, setTopmost, false, msgBox);
        }

        public static LEDMessageBoxResult Show(string message, string caption, LEDMessageBoxType messageboxType, bool setTopmost, bool setStartupLocationManual)
        {
            BasePopupWindow msgBox = new OKMessageBox();
            return ShowMessage(message, caption, messageboxType, setTopmost, setStartupLocationManual, msgBox);
        }

        /// <param name="message"> Message string that is to be shown. </param>
        /// <param name="caption"> Caption for the message box. </param>
        /// <param name="messageboxType"> Type of the MessageBox. </param>
        /// <param name="setTopmost"> Sets whether the message box will be a always on top window or not. </param>
        /// <param name="setStartupLocationManual"> Sets whether the message box has its Left and Top values applied for incoming popup msg </param>
        /// <param name="msgBox"> This is the MessageBox instance that needs to be shown. Type of this will depend on the messageBoxType, 
        /// and we will be using polymorphism to create the correct Message box. </param>
        /// <returns> The result code of the message given by the User after recieving the message box. </returns>
        private static LEDMessageBoxResult ShowMessage(string message, string caption, LEDMessageBoxType messageboxType, bool setTopmost, bool setStartupLocationManual, BasePopupWindow msgBox)
        {
            if (!isInstanceOpen)
            {
                // Reset for every new box, so a box closed without a button press reports Cancel
                // rather than the previous answer.
                result = LEDMessageBoxResult.Cancel;
                isInstanceOpen = true;
                BasePopupWindow placeholder = msgBox;
                switch (messageboxType)
                {
                    // Unknown types fall through to the OK box. The placeholder passed in is
                    // replaced in every branch; only its Owner is read.
                    default:
                    case LEDMessageBoxType.OK:
                        if (setStartupLocationManual)
                        {
                            msgBox = new OKMessageBox(msgBox.Owner, message, caption, (sender, b) =>
                            {
                                result = b;
                            });
                        }
                        else
                        {
                            msgBox = new OKMessageBox(message, caption, (sender, b) =>
                            {
                                result = b;
                            }, 227, 429);
                        }
                        break;
                    // The same OK box, with its button relabelled Close.
                    case LEDMessageBoxType.Close:
                        msgBox = new OKMessageBox(message, caption, (sender, b) =>
                        {
                            result = b;
                        }, 227, 429);
                        (msgBox as OKMessageBox).SetButtonContent("Close");
                        break;
                    case LEDMessageBoxType.OKCancel:
                        msgBox = new OKCancelMessageBox(message, caption, (sender, b) =>
                        {
                            result = b;
                        });
                        break;
                    case LEDMessageBoxType.YesNoCancel:
                        msgBox = new YesNoCancelMessageBox(message, caption, (sender, b) =>
                        {
                            result = b;
                        });
                        break;
                    case LEDMessageBoxType.StartClose:
                        msgBox = new StartCloseMessageBox(message, caption, (sender, b) =>
                        {
                            result = b;
                        });
                        break;
                    case LEDMessageBoxType.ChangeType:
                        msgBox = new ChangeRJTypeMessageBox(message, caption, (sender, b) =>
                        {
                            result = b;
                        });
                        break;
                    case LEDMessageBoxType.YesNo:
                        if (setStartupLocationManual && msgBox.Owner != null)
                        {
                            // The box is placed at the owner's top-left corner once it loads, so
                            // it is used only when an owner is set; only the Show overload that
                            // takes a Window sets one.
                            msgBox = new YesNoMessageBox(msgBox.Owner, msgBox.Owner.Left, msgBox.Owner.Top, message, caption, (sender, b) =>
                            {
                                result = b;
                            });
                        }
                        else
                        {
                            msgBox = new YesNoMessageBox(message, caption, (sender, b) =>
                            {
                                result = b;
                            });
                        }
                        break;
                }
                placeholder.Close();

                if (setTopmost)
                {
                    msgBox.Topmost = true;
                }
                // Manual startup location makes the window open at its own Left and Top.
                if (setStartupLocationManual)
                {
                    msgBox.WindowStartupLocation = WindowStartupLocation.Manual;
                }
                // Blocks until the box closes; the button handlers run the callback before Close,
                // so result holds the pressed button here.
                msgBox.ShowDialog();
                // Cleared before returning so the next call can show a box.
                isInstanceOpen = false;
                return result;
            }
            else
            {
                // A call made while a box is open shows nothing and returns Cancel; the flag stays
                // set until the open box closes.
                msgBox.Close();
                return LEDMessageBoxResult.Cancel;
            }
        }

        /// <param name="owner"> Window that will call the particular message box.
        /// This is used in setting the position of the popped up message box. </param>
        /// <param name="message"> Message string that is to be shown. </param>
        /// <param name="caption"> Caption for the message box. </param>
        /// <param name="messageboxType"> Type of the MessageBox. </param>
        /// <param name="setTopmost"> Sets whether the message box will be a always on top window or not. </param>
        /// <returns> The result code of the message given by the User after recieving the message box. </returns>
        public static LEDMessageBoxResult Show(Window owner, string message, string caption, LEDMessageBoxType messageboxType, bool setTopmost, bool setStartupLocationManual)
        {
            // ShowMessage reads only this placeholder's Owner, to position YesNo and OK boxes when
            // manual placement is requested.
            BasePopupWindow msgBox = new OKMessageBox();
            msgBox.Owner = owner;
            return ShowMessage(message, caption, messageboxType, setTopmost, setStartupLocationManual, msgBox);
        }
    }
}
