using Microsoft.Win32;
using System;
using System.CodeDom.Compiler;
using System.Windows;

namespace LEDDisplayManagement.MessageBox
{
    #region Enums

    /// <summary>
    /// Enum that describes the Custom LEDMessageBox result
    /// </summary>
    public enum LEDMessageBoxResult
    {
        OK,
        Yes,
        No,
        Cancel,
        /// <summary>
        /// Returned by the ChangeType box when the user chooses to start the RJ45 switch.
        /// </summary>
        Start,
        Close
    }

    /// <summary>
    /// Enum that describes the Custom LEDMessageBox Types
    /// </summary>
    public enum LEDMessageBoxType
    {
        OK,
        Close,
        OKCancel,
        YesNo,
        YesNoCancel,
        StartClose,
        /// <summary>
        /// Used for the prompt that offers to switch the connection type after IP setup succeeds.
        /// </summary>
        ChangeType
    }

    #endregion
}
