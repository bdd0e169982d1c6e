/*
 * Gathers the tool's shared helpers as static methods: version and timestamp strings, MAC address
 * formatting, password rule checks, visual-tree searches, XML saving, log file paths, ping checks
 * and 12/24-hour conversion. The methods are independent and keep no state between calls.
 * VerifyPasswordPattern runs its length and space checks first and passes only the remaining
 * passwords to IsWeak, returning the PassWordConst codes declared below. GetLogFolderFilePath
 * builds its name from FileNameConst, and WriteToXML uses Constants.BYTES_IN_1_MB as its
 * free-space threshold.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using Cursor = System.Windows.Input.Cursor;
using Cursors = System.Windows.Input.Cursors;

namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// Helper class for common vent functions
    /// </summary>
    internal static class CommonHelper
    {
        /// <summary>
        /// Display and return current SW(Program) version
        /// </summary>
        /// <returns>Current program version</returns>
        public static string GetCurrentSWVersion()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(a.Location);
            string strVersion = fileVersion.FileVersion;
            strVersion = strVersion.Remove(strVersion.IndexOf("."), 1);
            strVersion = strVersion.Remove(strVersion.IndexOf("."), 1);

            return strVersion;
        }

        /// <summary>
        /// Get Current time stamp
        /// </summary>
        /// <returns>Current timestamp</returns>
        public static string GetCurrentTimestamp()
        {
            // Time stamp format yyyy:MM:dd HH:mm:ss
            return DateTime.Now.ToString("yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Format a string with format AA:BB:CC:DD:EE:FF to
        /// display device MAC Address in UI
        /// </summary>
        /// <param name="strMACAddress"></param>
        /// <returns>Format string</returns>
        public static string FormatStringForMACAddress(string strMACAddress)
        {
            string formattedStr = string.Empty;

            // Null, empty and whitespace-only input all return an empty string.
            if (!string.IsNullOrEmpty(strMACAddress) &&
                !string.IsNullOrWhiteSpace(strMACAddress))
            {
                strMACAddress = strMACAddress.ToUpper(CultureInfo.CurrentCulture);

                // Takes the first 12 characters as six pairs, e.g. "a0b1c2d3e4f5" gives
                // "A0:B1:C2:D3:E4:F5"; extra characters are ignored, and fewer than 12 makes
                // Substring throw ArgumentOutOfRangeException.
                formattedStr = string.Join(":",
                                Enumerable.Range(0, 6)
                                .Select(i => strMACAddress.Substring(i * 2, 2)));
            }

            return formattedStr;
        }

        /// <summary>
        /// 0: All correct
        /// 1: Not within 6~15 words
        /// 2: Other Chars
        /// 3: keyed in incremental number
        /// 4: a word repeated more than 3 times
        /// </summary>
        public static int VerifyPasswordPattern(string password)
        {

            int verifyResult = PassWordConst.PWD_SUCCESS;

            #region length
            // The bounds are inclusive, so lengths 6 and 15 pass; a null password throws
            // NullReferenceException here.
            if (password.Length < PassWordConst.PWD_MINIMUM_LENGTH ||
                password.Length > PassWordConst.PWD_MAXIMUM_LENGTH)
            {
                verifyResult = PassWordConst.PWD_LENGTH_ERROR;
            }
            #endregion
            #region containing invalid characters
            else if (Regex.IsMatch(password, " "))
            {
                // The pattern matches only a literal space character, so tabs and other characters
                // are passed on to IsWeak.
                verifyResult = PassWordConst.PWD_INVALID_CHAR_ERROR;
            }
            #endregion
            #region containing others
            else
            {
                // Reached only for passwords of valid length with no spaces.
                verifyResult = CommonHelper.IsWeak(password);
            }
            #endregion

            return verifyResult;

        }

        /// <summary>
        /// Returns PWD_CONSECUTIVE_CHAR_ERROR for any run of four consecutive character codes, then
        /// PWD_SAME_CHAR_REPEATED_ERROR for any character used four or more times, otherwise
        /// PWD_SUCCESS. The run check comes first, so a password that fails both returns 3.
        /// </summary>
        private static int IsWeak(string password)
        {
            string checkStr = null;
            char[] headTxt = null;   //Left beginning
            char[] secondTxt = null; //Left2
            char[] thirdTxt = null;  //Left3
            char[] tailTxt = null;   //Left4


            // Slides a four-character window over the password; e.g. "ab1234x" hits "1234" at i =
            // 2.
            for (int i = 0; i <= password.Length - 4; i++)
            {
                checkStr = password.Substring(i, 4);
                headTxt = checkStr.Substring(0, 1).ToCharArray();
                secondTxt = checkStr.Substring(1, 1).ToCharArray();
                thirdTxt = checkStr.Substring(2, 1).ToCharArray();
                tailTxt = checkStr.Substring(3, 1).ToCharArray();

                //Weak password: 3210 deny
                if (headTxt[0] == (secondTxt[0] + 1) &&
                    secondTxt[0] == (thirdTxt[0] + 1) &&
                    thirdTxt[0] == (tailTxt[0] + 1))
                    return PassWordConst.PWD_CONSECUTIVE_CHAR_ERROR;

                //Weak password: 0123 deny
                if ((headTxt[0] + 1) == secondTxt[0] &&
                    (secondTxt[0] + 1) == thirdTxt[0] &&
                    (thirdTxt[0] + 1) == tailTxt[0])
                    return PassWordConst.PWD_CONSECUTIVE_CHAR_ERROR;
            }

            //Weak password: 1111 deny
            foreach (char headChar in password.Distinct())
            {
                // Counts occurrences anywhere in the string, not only adjacent ones, and is
                // case-sensitive: "a1a2a3a4" fails on 'a', while "aAaA" does not.
                if (password.Count(p => p == headChar) >= 4)
                    return PassWordConst.PWD_SAME_CHAR_REPEATED_ERROR;
            }

            return PassWordConst.PWD_SUCCESS;

        }

        /// <summary>
        /// Get a child of specified type.
        /// </summary>
        /// <typeparam name="T">type of child to return.</typeparam>
        /// <param name="parent">The parent element to search the children.</param>
        /// <returns>A child element or null.</returns>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            // Searches depth-first and never tests the parent itself. Each child's whole subtree
            // is searched before the next sibling, so the first match in that order is returned,
            // or null if none.
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);

                child = v as T;

                if (child == null)
                {
                    child = CommonHelper.GetVisualChild<T>(v);
                }

                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// Get the first child element of the type given.
        /// </summary>
        /// <typeparam name="T">type of child element to return.</typeparam>
        /// <param name="parent">parent element</param>
        /// <returns>child element of type T or null.</returns>
        public static T FindVisualChild<T>
            (DependencyObject obj, string name) where T : DependencyObject
        {
            // Search immediate children first
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                FrameworkElement fe = child as FrameworkElement;

                // Both the type and the Name must match. A child of the right type but another
                // name is still searched below, through the recursive call that follows.
                if (child != null && child is T && fe != null && fe.Name == name)
                {
                    return (T)child;
                }

                T childItem = FindVisualChild<T>(child, name);
                if (childItem != null)
                {
                    return childItem; 
                }
            }

            return null;
        }

        /// <summary>
        /// Get the scroll bar.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <returns>The scroll bar</returns>
        public static ScrollViewer GetScrollViewer(DependencyObject parent)
        {
            ScrollViewer scrollViewer = null;

            // The same depth-first pattern as GetVisualChild, fixed to ScrollViewer, so the first
            // viewer found in that order is returned, or null.
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);

                scrollViewer = v as ScrollViewer;

                if (scrollViewer == null)
                {
                    scrollViewer = CommonHelper.GetScrollViewer(v);
                }

                if (scrollViewer != null)
                {
                    break;
                }
            }

            return scrollViewer;
        }

        /// <summary>
        /// Retrieves the first child of the specified type in the visual tree
        /// </summary>
        /// <typeparam name="T">Child type</typeparam>
        /// <param name="visual">Visual parent</param>
        /// <returns></returns>
        public static T GetFirstChildOfType<T>(DependencyObject visual) where T : DependencyObject
        {
            // quick sanity
            int childCount = VisualTreeHelper.GetChildrenCount(visual);
            // A leaf element returns null at once.
            if (childCount < 1)
            {
                return null;
            }

            // check if either the parent or any of its children are of the specified type.
            // this loop pokes around the first level in the tree
            for (int i = 0; i < childCount; i++)
            {
                // Checking all direct children before recursing means a direct child wins over a
                // deeper match under an earlier sibling. Below the first level, each subtree again
                // checks its own children first.
                DependencyObject child = VisualTreeHelper.GetChild(visual, i);
                if (child is T)
                {
                    return (T)child;
                }
            }

            // this loop goes the rest of the way down the tree in search of the first child of the specified type.
            for (int i = 0; i < childCount; i++)
            {
                T subTreeHasChildOfType = GetFirstChildOfType<T>(VisualTreeHelper.GetChild(visual, i));
                if (subTreeHasChildOfType != null)
                {
                    return subTreeHasChildOfType;
                }
            }

            return null;
        }

        /// <summary>Find an ancestor in the visual tree
        /// Valid for all visual classes
        /// Ancestor may be changed to visual element by the type checking
        /// </summary>
        /// <typeparam name="T">"T" is the type of ancestor we look for
        ///               T should be derived from DependencyObject, we use the "where" clause</typeparam>
        /// <param name="current">Visual element</param>
        /// <returns>The ancestor element if found, otherwise null</returns>
        public static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                // The starting element itself is tested first, so an element of type T returns
                // itself.
                if (current is T)
                {
                    return (T)current;
                }
                // Follows visual parents only, up to the root, where GetParent yields null and the
                // loop ends.
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        public static Rect GetAbsolutePlacement(FrameworkElement frameworkElement, bool relativeToScreen = false)
        {
            // PointToScreen needs the element to be shown in a window; otherwise WPF throws
            // InvalidOperationException.
            var absolutePos = frameworkElement.PointToScreen(new Point(0, 0));
            if (relativeToScreen)
            {
                return new Rect(absolutePos.X, absolutePos.Y, frameworkElement.ActualWidth, frameworkElement.ActualHeight);
            }

            // Subtracts the main window's screen origin to make the position window-relative, e.g.
            // an element at (500,300) in a window at (100,50) gives (400,250).
            var posMW = System.Windows.Application.Current.MainWindow.PointToScreen(new Point(0, 0));
            absolutePos = new Point(absolutePos.X - posMW.X, absolutePos.Y - posMW.Y);
            return new Rect(absolutePos.X, absolutePos.Y, frameworkElement.ActualWidth, frameworkElement.ActualHeight);
        }

        //Write the current system settings to XMS
        public static void WriteToXML<T>(string fileName, T obj)
        {
            try
            {
                // A leading backslash is taken as a network path and skips the space check; any
                // other first character is used as the drive letter.
                if (fileName.Substring(0, 1) != "\\")
                {
                    DriveInfo d = new DriveInfo(fileName.Substring(0, 1));
                    if (d.AvailableFreeSpace < Constants.BYTES_IN_1_MB)
                    {
                        // This exception is caught by the handler below, so with less than 1 MB
                        // free the method returns without writing anything.
                        throw new Exception("Insufficient drive space");
                    }
                }

                // File.Create overwrites an existing file. A failure here or during serialization
                // is also absorbed by the empty catch.
                using (FileStream writer = File.Create(fileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(writer, obj);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get Log folder file path
        /// </summary>
        /// <param name="exportDir">Export directory(Where user wants to store)</param>
        /// <returns>file Path</returns>
        public static string GetLogFolderFilePath(string exportDir)
        {
            string folderPath = string.Empty;

            // Adds a trailing backslash only when missing, so "D:\Logs" and "D:\Logs\" give the
            // same folder.
            if (exportDir.EndsWith("\\"))
            {
                folderPath = exportDir;
            }
            else
            {
                folderPath = exportDir + "\\";
            }

            // Uses the local time to the second, e.g. "LSMLog_yyyyMMdd_HHmmss.xlsx" with the
            // current time filled in, so two calls in the same second give the same path.
            string fileName = FileNameConst.LOG_FILENAME_PREFIX +
                                DateTime.Now.ToString(FileNameConst.FILE_TIMESTAMP_FORMAT,
                                                        CultureInfo.InvariantCulture);

            folderPath = folderPath + fileName + FileNameConst.FILE_EXTENSION_EXCEL;

            return folderPath;
        }

        /// <summary>
        /// Function to cursor change to hour-glass
        /// </summary>
        public static void SetWaitCursor()
        {

        }

        /// <summary>
        /// Function to cursor change to default
        /// </summary>
        public static void SetIBeamCursor()
        {

        }

        /// <summary>
        /// Function to cursor change to normal
        /// </summary>
        public static void SetDefaultCursor()
        {
            // Clearing the override gives each element its own cursor back.
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Method for adding fields to the Database
        /// </summary>
        /// <param name="dbSetting">DB setting path/param</param>
        /// <param name="value">Value to be added to the DB</param>
        public static void AddFieldsToDB(string dbSetting, string value)
        {

        }

        /// <summary>
        /// Function to check whether specified IP address is reachable or not
        /// </summary>
        /// <param name="ipAddress">Specified IP address</param>
        /// <returns> true if the IP address is reachable. false otherwise. </returns>
        public static bool IsIPReachable(string ipAddress)
        {
            bool isIPReachable = false;
            using (Ping pingSender = new Ping())
            {
                IPStatus pingStatus = IPStatus.Unknown;
                try
                {
                    // A blocking ping with a 1000 ms timeout.
                    PingReply response = pingSender.Send(ipAddress, 1000);
                    pingStatus = response.Status;
                }
                catch (Exception)
                {
                    // Any exception, such as an unresolvable host name, counts as unreachable.
                    pingStatus = IPStatus.Unknown;
                }

                if (pingStatus == IPStatus.Success)
                {
                    isIPReachable = true;
                }
                else
                {
                    isIPReachable = false;
                }
            }
            return isIPReachable;
        }

        /// <summary>
        /// No range check is made. For AM, 12 maps to 0 and other hours pass through unchanged; for
        /// PM, hour % 12 + 12 gives 12 PM → 12 and 1 PM → 13.
        /// </summary>
        public static int ConvertHour12To24(int hour, bool isAM)
        {
            int hour24 = 0;
            if (isAM)
            {
                if (hour == 12)
                {
                    hour24 = 0; //12AM = 00 in 24-hour.
                }
                else
                {
                    hour24 = hour;
                }
            }
            else
            {
                hour24 = (hour % 12) + 12;
            }
            return hour24;
        }

        /// <summary>
        /// Maps 0 → 12, 1–11 unchanged, 12 → 12 and 13–23 → hour − 12 (e.g. 23 → 11). The AM/PM
        /// half is not returned, so callers must take it from hour &lt; 12.
        /// </summary>
        public static int ConvertHour24To12(int hour)
        {
            int hour12 = 0;
            if (hour < 12)
            {
                if (hour == 0)
                {
                    hour12 = 12;
                }
                else
                {
                    hour12 = hour;
                }
            }
            else
            {
                if (hour == 12)
                {
                    // Needed because 12 % 12 would give 0 for noon.
                    hour12 = 12;
                }
                else
                {
                    hour12 = hour % 12;
                }
            }
            return hour12;
        }
    }

    /// <summary>
    /// File name constants to avoid duplicated data
    /// Add here as and when needed
    /// </summary>
    public static class FileNameConst
    {
        public static readonly string LOG_FILENAME_PREFIX = "LSMLog_";
        public static readonly string CAL_FILENAME_PREFIX = "RGB_";
        /// <summary>
        /// It has no colons, so it is usable in file names, unlike the colon format in
        /// GetCurrentTimestamp.
        /// </summary>
        public static readonly string FILE_TIMESTAMP_FORMAT = "yyyyMMdd_HHmmss";
        public static readonly string FILE_EXTENSION_TEXT = ".txt";
        public static readonly string FILE_EXTENSION_CSV = ".csv";
        public static readonly string FILE_EXTENSION_EXCEL97 = ".xls";
        public static readonly string FILE_EXTENSION_EXCEL = ".xlsx";
    }

    /// <summary>
    /// Password constants to avoid duplicated data
    /// Add here as and when needed
    /// </summary>
    public static class PassWordConst
    {
        /// <summary>
        /// These are inclusive bounds checked by VerifyPasswordPattern.
        /// </summary>
        public static readonly int PWD_MINIMUM_LENGTH = 6;
        public static readonly int PWD_MAXIMUM_LENGTH = 15;
        /// <summary>
        /// VerifyPasswordPattern and IsWeak return these codes, with 0 meaning every rule passed.
        /// </summary>
        public static readonly int PWD_LENGTH_ERROR = 1;
        public static readonly int PWD_INVALID_CHAR_ERROR = 2;
        public static readonly int PWD_CONSECUTIVE_CHAR_ERROR = 3;
        public static readonly int PWD_SAME_CHAR_REPEATED_ERROR = 4;
        public static readonly int PWD_SUCCESS = 0;
        public static readonly string PWD_PHRASE = "password";
    }
}
