using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// That class is a collection of shared functions for the software components.
    /// </summary>
    internal static class CommonHelper
    {
        /// <summary>
        /// This method returns the current sware updater version to the calling page
        /// </summary>
        /// <returns>formatted (chaning the . to space) sw version.</returns>
        public static string GetCurrentSWVersion()
        {
            string swVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            string swVersioningFormat = swVersion.Remove(swVersion.IndexOf("."), 1);
            swVersioningFormat = swVersioningFormat.Remove(swVersioningFormat.IndexOf("."), 1);
            return swVersioningFormat;
        }

        /// <summary>
        /// This method returns the inputted mac address in the XX:XX:XX:XX:XX:XX format
        /// </summary>
        /// <param name="strMACAddress">The input formatted mac address</param>
        /// <returns>The output mac address in the correct format</returns>
        public static string FormatStringForMACAddress(this string strMACAddress)
        {
            // 01:2C:33:FF:FF:01
            if (new Regex("^([0-9A-F]{2}[:-]){5}[0-9A-F]{2}$").IsMatch(strMACAddress))
            {
                return strMACAddress;
            }

            string formattedString = string.Empty;

            if (!string.IsNullOrEmpty(strMACAddress) && !string.IsNullOrWhiteSpace(strMACAddress))
            {
                strMACAddress = strMACAddress.ToUpper(System.Globalization.CultureInfo.CurrentCulture);
                formattedString = string.Join(
                    ":", Enumerable.Range(0, 6).Select(i => strMACAddress.Substring(i * 2, 2)));
            }

            return formattedString;
        }

        /// <summary>
        /// To Verify password setPassword length
        /// </summary>
        /// <param name="password">New password</param>
        /// <returns>true, if length is correct</returns>
        public static int VerifyPasswordPattern(string password)
        {
            int result = PwdConst.PWD_SUCCESS;

            if (password.Length < PwdConst.PWD_LENGTH_MIN || password.Length > PwdConst.PWD_LENGTH_MAX)
            {
                result = PwdConst.PWD_LENGTH_ERROR;
            }
            else if (Regex.IsMatch(password, " "))
            {
                result = PwdConst.PWD_ERROR_INVALID_CHAR;
            }
            else
            {
                result = IsWeak(password);
            }

            return result;
        }

        /// <summary>
        /// To Verify password setPassword length
        /// </summary>
        /// <param name="password">New password</param>
        /// <returns>result</returns>
        private static int IsWeak(string password)
        {
            string temporaryPassword;
            string ch1, ch2, ch3, ch4;

            for (int count = 0; count <= password.Length - 4; count++)
            {
                temporaryPassword = password.Substring(count, 4);
                ch1 = temporaryPassword.Substring(0, 1);
                ch2 = temporaryPassword.Substring(1, 1);
                ch3 = temporaryPassword.Substring(2, 1);
                ch4 = temporaryPassword.Substring(3, 1);

                //// checking if password have consecutive characters like abcd OR 4321
                if ((ch1.ToCharArray()[0] == (ch2.ToCharArray()[0] + 1)) && (ch2.ToCharArray()[0] == (ch3.ToCharArray()[0] + 1)) && (ch3.ToCharArray()[0] == (ch4.ToCharArray()[0] + 1)))
                {
                    return PwdConst.PWD_ERROR_CONSECUTIVE_CHAR;
                }
                else if ((ch1.ToCharArray()[0] + 1 == ch2.ToCharArray()[0]) && (ch2.ToCharArray()[0] + 1 == ch3.ToCharArray()[0]) && (ch3.ToCharArray()[0] + 1 == ch4.ToCharArray()[0]))
                {
                    return PwdConst.PWD_ERROR_CONSECUTIVE_CHAR;
                }
            }

            foreach (char ch in password.Distinct())
            {
                if (password.Count(p => p == ch) >= 4)
                {
                    return PwdConst.PWD_ERROR_SAME_CHAR_REPEATED;
                }
            }

            return PwdConst.PWD_SUCCESS;
        }

        /// <summary>
        /// To get the visual child of the given control
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="parent">Controls' parent</param>
        /// <returns>Controls' value</returns>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            //// To get visual child
            for (int count = 0; count < numVisuals; count++)
            {
                Visual visualChild = (Visual)VisualTreeHelper.GetChild(parent, count);
                child = visualChild as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(visualChild);
                }

                if (child != null)
                {
                    //// Child is available, break from loop
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// Find a visual child of a given parent object
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="obj">Framework element</param>
        /// <param name="name">Control name</param>
        /// <returns>Framework element value</returns>
        public static T FindVisualChild<T>(DependencyObject obj, string name) where T : DependencyObject
        {
            for (int count = 0; count < VisualTreeHelper.GetChildrenCount(obj); count++)
            {
                //// Get the child
                DependencyObject child = VisualTreeHelper.GetChild(obj, count);

                //// Validation helps to FindVisualChild faster in the tree
                FrameworkElement frameworkElement = child as FrameworkElement;
                if (child is T && frameworkElement != null && frameworkElement.Name == name)
                {
                    //// Child found
                    return (T)child;
                }

                T childOfChild = FindVisualChild<T>(child, name);
                if (childOfChild != null)
                {
                    //// Ancestor found
                    return childOfChild;
                }
            }

            //// Child not found
            return null;
        }

        /// <summary>
        /// Find a visual child of a given parent object
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="obj">Framework element</param>
        /// <returns>Framework element</returns>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject obj) where T : DependencyObject
        {
            for (int count = 0; count < VisualTreeHelper.GetChildrenCount(obj); count++)
            {
                //// Get child
                DependencyObject child = VisualTreeHelper.GetChild(obj, count);

                //// Validation helps to FindVisualChild faster in the tree
                if (child != null && child is T)
                {
                    yield return (T)child;
                }
                else
                {
                    IEnumerable<T> childOfChild = FindVisualChildren<T>(child);
                    if (childOfChild != null)
                    {
                        foreach (T grandchild in childOfChild)
                        {
                            yield return grandchild;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To get the scrolling control.
        /// </summary>
        /// <param name="parent">Controls' parent</param>
        /// <returns>Scrolling viewer</returns>
        public static ScrollViewer GetScrollViewer(DependencyObject parent)
        {
            //// To Search for child control
            ScrollViewer child = null;
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int count = 0; count < numVisuals; count++)
            {
                Visual visualChild = (Visual)VisualTreeHelper.GetChild(parent, count);
                child = visualChild as ScrollViewer;
                if (child == null)
                {
                    child = GetScrollViewer(visualChild);
                }

                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// Get the child control
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="visual">Visual control</param>
        /// <returns>returns a child control</returns>
        public static T GetFirstChildOfType<T>(this DependencyObject visual) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(visual);
            if (count < 1)
            {
                return null;
            }

            for (int childNumber = 0; childNumber < count; childNumber++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(visual, childNumber);

                if (child is T)
                {
                    return (T)child;
                }
            }

            for (int childNumber = 0; childNumber < count; childNumber++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(visual, childNumber);
                T retVal = GetFirstChildOfType<T>(child);
                if (retVal != null)
                {
                    return retVal;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the parent control
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="current">Framework element</param>
        /// <returns>returns a parent control</returns>
        public static T FindAncestor<T>(this DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }

                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);

            return null;
        }

        /// <summary>
        /// Get the distance from the upper-left corner of  main screen/parent window.
        /// </summary>
        /// <param name="frameworkElement">Framework element</param>
        /// <param name="relativeToScreen">relativeToScreen value</param>
        /// <returns>absolutePlacement value</returns>
        public static Rect GetAbsolutePlacement(FrameworkElement frameworkElement, bool relativeToScreen = false)
        {
            Point absolutePos = frameworkElement.PointToScreen(new Point(0, 0));
            if (relativeToScreen)
            {
                return new Rect(absolutePos.X, absolutePos.Y, frameworkElement.ActualWidth, frameworkElement.ActualHeight);
            }

            Point posMW = Application.Current.MainWindow.PointToScreen(new Point(0, 0));
            absolutePos = new Point(absolutePos.X - posMW.X, absolutePos.Y - posMW.Y);
            return new Rect(absolutePos.X, absolutePos.Y, frameworkElement.ActualWidth, frameworkElement.ActualHeight);
        }

        /// <summary>
        /// Method to export object to XML
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="filePath">File path</param>
        /// <param name="obj">Framework object</param>
        /// <returns>result value</returns>
        public static bool ExportObjectToXML<T>(string filePath, T obj)
        {
            bool result = false;

            try
            {
                if (filePath.Substring(0, 1) != @"\")
                {
                    // space left
                    if (new DriveInfo(filePath.Substring(0, 1)).AvailableFreeSpace < 1048576L)
                    {
                        result = false;
                        throw new Exception("Insufficient drive space");
                    }
                }

                using (FileStream fStream = File.Open(filePath, System.IO.FileMode.Create))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    xmlSerializer.Serialize(fStream, obj);
                    if (File.Exists(filePath))
                    {
                        result = true;
                    }
                }
            }
            catch (Exception error)
            {
                result = false;
                Logger.Log("Error while writing to XML", LoggingType.Fatal);
                Logger.Log(error);
            }

            return result;
        }

        /// <summary>
        /// Method to import object from XML
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="filePath">File path</param>
        /// <returns>import value</returns>
        public static T ImportObjectFromXML<T>(string filePath)
        {
            try
            {
                using (FileStream fStream = File.Open(filePath, System.IO.FileMode.Open))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    return (T)xmlSerializer.Deserialize(fStream);
                }
            }
            catch (Exception error)
            {
                Logger.Log("Error while importing from XML", LoggingType.Fatal);
                Logger.Log(error);
            }

            return default(T);
        }

        /// <summary>
        /// Returns timestamp in product specified format
        /// </summary>
        /// <returns>Timestap by current datetime</returns>
        public static string GetCurrentTimestamp()
        {
            return DateTime.Now.ToString("yyyy:MM:dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Method to Log folder path.
        /// </summary>
        /// <param name="exportDir">Export file directory</param>
        /// <returns>absolutePath value</returns>
        public static string GetLogFolderFilePath(string exportDir)
        {
            string absolutePath = string.Empty;

            if (exportDir.EndsWith(@"\"))
            {
                absolutePath = exportDir;
            }
            else
            {
                absolutePath = exportDir + @"\";
            }

            string fileNameWithTime = FileConst.FILE_LOG_NAME_PREFIX + DateTime.Now.ToString(FileConst.FILE_DATETIMESTAMP_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            absolutePath = absolutePath + fileNameWithTime + FileConst.FILE_EXTENSION_EXCEL;

            return absolutePath;
        }

        /// <summary>
        /// Method to set cursor to wait position.
        /// </summary>
        public static void SetWaitCursor()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        /// <summary>
        /// Method to set cursor to mouse position
        /// </summary>
        public static void SetIBeamCursor()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.IBeam;
        }

        /// <summary>
        /// Method to set cursor to default position
        /// </summary>
        public static void SetDefaultCursor()
        {
            Mouse.OverrideCursor = null;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Method to add fields to DB
        /// </summary>
        /// <param name="dbSetting">Db settings options</param>
        /// <param name="value">Converted value</param>
        public static void AddFieldsToDB(string dbSetting, string value)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            ledWorkflowWrapper.UpdateAppSettingData(dbSetting, value);

            if (dbSetting.Equals("RetryCount"))
            {
                ledWorkflowWrapper.SetRetryCount(Convert.ToInt16(value, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Method to handle ping tests
        /// </summary>
        /// <param name="ipAddress">IPAddress string</param>
        /// <returns>Status operation on result</returns>
        public static bool IsIPReachable(string ipAddress)
        {
            bool isReachable = false;

            //// To Send ping with particular IP address
            using (var pingSender = new Ping())
            {
                IPStatus ipStatus = IPStatus.Unknown;
                try
                {
                    ipStatus = pingSender.Send(ipAddress, 1000).Status;
                }
                catch (Exception ex) 
                {
                    ipStatus = IPStatus.Unknown;
                    Logger.Log(ex); 
                }
                
                if (ipStatus == IPStatus.Success)
                {
                    isReachable = true;
                }
                else
                {
                    //// unreachable
                    isReachable = false;
                }
            }

            return isReachable;
        }
        
        /// <summary>
        /// Method to check valid IP.
        /// </summary>
        /// <param name="ipAddress">IpAddress string</param>
        /// <returns>Status operation on result</returns>
        public static bool IsIPValid(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress) || string.IsNullOrWhiteSpace(ipAddress))
            {
                return false;
            }

            bool isValid = true;
            System.Net.IPAddress tempAddress;

            //// To check Valid IP
            if (System.Net.IPAddress.TryParse(ipAddress, out tempAddress))
            {
                ////Retrieve the Byte Array
                byte[] addr = tempAddress.GetAddressBytes();

                ////Verify for IP4 Addresses
                switch (tempAddress.AddressFamily)
                {
                    case AddressFamily.InterNetworkV6:
                        {
                            break;
                        }

                    case AddressFamily.InterNetwork:
                        {
                            var splitValues = ipAddress.Split(new string[] { "." }, StringSplitOptions.None);
                            if (splitValues.Length != 4 || ipAddress.EndsWith("."))
                            {
                                isValid = false;
                            }
                            else
                            {
                                foreach (string data in splitValues)
                                {
                                    int octet = int.Parse(data);
                                    if (octet < 0 || octet > 255)
                                    {
                                        isValid = false;
                                    }
                                }
                            }

                            break;
                        }
                }
            }
            else
            {
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Method to obtain IP type
        /// </summary>
        /// <param name="ipAddress">IpAddress string</param>
        /// <returns>IP type</returns>
        public static AddressFamily GetIPType(this string ipAddress)
        {
            AddressFamily ipType = AddressFamily.Unknown;
            ipAddress = ipAddress.Trim();
            System.Net.IPAddress tempAddress;

            if (System.Net.IPAddress.TryParse(ipAddress, out tempAddress))
            {
                switch (tempAddress.AddressFamily)
                {
                    case AddressFamily.InterNetwork:
                        {
                            ipType = AddressFamily.InterNetwork;
                            break;
                        }

                    case AddressFamily.InterNetworkV6:
                        {
                            ipType = AddressFamily.InterNetworkV6;
                            break;
                        }
                }
            }

            return ipType;
        }

        /// <summary>
        /// To convert 12 hour form to 24 hour timestamp.
        /// </summary>
        /// <param name="hour">Input hour</param>
        /// <param name="isAM">isAM</param>
        /// <returns>24 hour timestamp value</returns>
        public static int ConvertHour12To24(int hour, bool isAM)
        {
            int convertedHour = 0;

            //// For 12 am and 12 pm
            if (isAM)
            {
                if (hour == 12)
                {
                    convertedHour = 0;
                }
                else
                {
                    convertedHour = hour;
                }
            }
            else
            {
                convertedHour = (hour % 12) + 12;
            }

            return convertedHour;
        }

        /// <summary>
        /// To convert 24 hour form to 12 hour timestamp
        /// </summary>
        /// <param name="hour">Input hour</param>
        /// <returns>24 hour form to 12 hour timestamp</returns>
        public static int ConvertHour24To12(int hour)
        {
            int convertedHour = 0;

            if (hour < 12)
            {
                if (hour == 0)
                {
                    convertedHour = 12;
                }
                else
                {
                    convertedHour = hour;
                }
            }
            else
            {
                if (hour == 12)
                {
                    convertedHour = 12;
                }
                else
                {
                    convertedHour = hour % 12;
                }
            }

            return convertedHour;
        }

        /// <summary>
        /// Method to check the application is running in Administrator mode.
        /// </summary>
        /// <returns>Status</returns>
        public static bool CheckForAdminPrivilege()
        {
            bool result = false;

            ////check if running in administrator mode
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);

            if (principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// To Ensure that only single instance of the application is Running.
        /// </summary>
        /// <returns>Status</returns>
        public static bool EnsureSingleInstance()
        {
            bool result = false;

            //// Getting process name
            string processName = Process.GetCurrentProcess().ProcessName;

            Process[] processesNonVsHost = new Process[0];
            Process[] processesByName = new Process[0];
            
            //// To Get Duplicate Process of particular application
            if (processName.Contains("."))
            {
                processesByName = Process.GetProcessesByName(processName.Substring(0, processName.IndexOf(".")));
                processesNonVsHost = Process.GetProcessesByName(processName);
            }
            else
            {
                processesByName = Process.GetProcessesByName(processName);
                processName = processName + ".vshost";
                processesNonVsHost = Process.GetProcessesByName(processName);
            }

            //// To Compare The duplicate process
            int windowCount = 0;
            int currentInstanceIndex = -1;
            int visiblePreviousInstance = -1;
          
            for (int count = 0; count < processesNonVsHost.Length; count++)
            {
                if (processesNonVsHost[count].MainWindowHandle != IntPtr.Zero)
                {
                    windowCount++;
                    if (visiblePreviousInstance == -1)
                    {
                        visiblePreviousInstance = count;
                    }
                }
                else if (processesNonVsHost[count].Id == Process.GetCurrentProcess().Id)
                {
                    windowCount++;
                    currentInstanceIndex = count;
                }
            }

            if ((processesByName.Length + windowCount) > 1)
            {
                if (processesByName.Length > 1)
                {
                    //// When GLT is started twice from visual studio,
                    //// it will start two  .exe and two vshost.exe running processes;
                    //// In that case 2 .exe processes will be there and GLT window will be visible for one exe,
                    //// subsequent launch will handle other exe below condition
                    ////two *.exe instances running with GLT window handle.

                    ////Get first instance with window Handle value not nil and responding
                    if (processesByName[0].MainWindowHandle != IntPtr.Zero || processesByName[1].MainWindowHandle != IntPtr.Zero)
                    {
                        int running = processesByName[0].Id == Process.GetCurrentProcess().Id ? 1 : 0;

                        if (processesByName[running].Responding)
                        {
                            ShowAndSetForegroundWindow(processesByName[running].MainWindowHandle);
                        } 
                    }
                }
                else if (processesByName.Length == 1 && windowCount > 0)
                {
                    ////one *.exe instance running
                    if (processesByName[0].Id == Process.GetCurrentProcess().Id)
                    {
                        if (visiblePreviousInstance != -1)
                        {
                            ShowAndSetForegroundWindow(processesNonVsHost[visiblePreviousInstance].MainWindowHandle);
                        }
                    }
                    else
                    {
                        ShowAndSetForegroundWindow(processesByName[0].MainWindowHandle);
                    }
                }
                else if (windowCount > 1)
                {
                    if ((currentInstanceIndex == -1 || processesNonVsHost[currentInstanceIndex].Id == Process.GetCurrentProcess().Id) && visiblePreviousInstance != -1)
                    {
                        ShowAndSetForegroundWindow(processesNonVsHost[visiblePreviousInstance].MainWindowHandle);
                    }
                    else
                    {
                        ShowAndSetForegroundWindow(processesNonVsHost[currentInstanceIndex].MainWindowHandle);
                    }
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Method to SetForeground window mode
        /// </summary>
        /// <param name="mainWindowHandle">Main window handle</param>
        private static void ShowAndSetForegroundWindow(IntPtr mainWindowHandle)
        {
            NativeMethods.ShowWindow(mainWindowHandle, 5);
            NativeMethods.SetForegroundWindow(mainWindowHandle);
        }

        /// <summary>
        /// To perform conventional max function between 3
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="min">minimum value</param>
        /// <param name="max">maximum value</param>
        /// <returns>value</returns>
        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            else if (value > max)
            {
                return max;
            }

            return value;
        }
    }
}
