/*
 * Answers "which device is meant now" from the tree view selection held by ApplicationVM, and
 * looks devices up by IP address or port index among top-level devices and their sub-devices.
 * Several properties build on each other: CurrentGroup uses CurrentSBox, and CurrentIGCard
 * combines CurrentSBox with CurrentCabinetGroup, which is derived from CurrentNode. The remaining
 * static methods compute zone positions and margin offsets from pitch and port index and keep no
 * state of their own.
 */
using LEDDisplayManagement.ViewModel;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace LEDDisplayManagement.Helpers
{
    public static class DeviceInfoHelper
    {
        /// <summary>
        /// Null when no parent node is selected or no group in GroupInfoCollection has
        /// CurrentSBox's GroupName; if names repeat, the first match wins.
        /// </summary>
        public static GroupInfo CurrentGroup
        {
            get
            {
                DeviceInfo sBox = CurrentSBox;
                if (sBox == null)
                {
                    return null;
                }
                return (from x in ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.OfType<GroupInfo>() where x.Name == sBox.GroupName select x).FirstOrDefault();
            }
        }

        public static DeviceInfo CurrentSBox
        {
            get
            {
                return ApplicationVM.Instance.TreeViewVM.SelectedNodeParent;
            }
        }

        public static DeviceInfo CurrentCabinet
        {
            get
            {
                return ApplicationVM.Instance.LastSelectedDevice;
            }
        }

        /// <summary>
        /// Returns the selected node itself unless IsTizenSBox is set on it, in which case its
        /// first sub-device stands in for it (null if it has none).
        /// </summary>
        public static DeviceInfo CurrentCabinetGroup
        {
            get
            {
                DeviceInfo cabinetGroup = CurrentNode;

                if (cabinetGroup != null && cabinetGroup.IsTizenSBox)
                {
                    cabinetGroup = cabinetGroup.SubDevices.FirstOrDefault();
                }

                return cabinetGroup;
            }
        }

        /// <summary>
        /// Requires UseIGIP and more entries in SubDevicesIG than the cabinet group's PortIndex,
        /// then picks the entry with that same PortIndex. Example: PortIndex 2 with three IG
        /// entries searches; with two entries it returns null without searching.
        /// </summary>
        public static DeviceInfo CurrentIGCard
        {
            get
            {
                if (CurrentSBox != null && CurrentCabinetGroup != null)
                {
                    if (CurrentSBox.UseIGIP && CurrentSBox.SubDevicesIG.Count > CurrentCabinetGroup.PortIndex)
                    {
                        return CurrentSBox.SubDevicesIG.FirstOrDefault(x => x.PortIndex == CurrentCabinetGroup.PortIndex);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Resolves the cabinet group the same way as CurrentCabinetGroup. For the eCX4B series the
        /// cabinet group itself is returned; otherwise it returns the IG entry whose IPAddress
        /// equals the cabinet group's IGIPAddress, or null.
        /// </summary>
        public static DeviceInfo CurrentIGZCard
        {
            get
            {
                DeviceInfo cabinetGroup = CurrentNode;

                if (cabinetGroup != null && cabinetGroup.IsTizenSBox)
                {
                    cabinetGroup = cabinetGroup.SubDevices.FirstOrDefault();
                }

                if (CurrentSBox != null && cabinetGroup != null)
                {
                    if (CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                    {
                        return cabinetGroup;
                    }

                    if (CurrentSBox.UseIGIP && CurrentSBox.SubDevicesIG.Count() > 0)
                    {
                        return CurrentSBox.SubDevicesIG.FirstOrDefault(x => x.IPAddress == cabinetGroup.IGIPAddress);
                    }
                }
                return null;
            }
        }

        public static DeviceInfo CurrentNode
        {
            get
            {
                return ApplicationVM.Instance.TreeViewVM.SelectedNode;
            }
        }

        /// <summary>
        /// Checks top-level devices first and then each one's direct sub-devices, returning the
        /// first IP match; deeper levels are not searched, and null means no match.
        /// </summary>
        public static DeviceInfo GetDeviceInfo(string ipAddress)
        {
            DeviceInfo deviceInfo = ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.FirstOrDefault(x => x.IPAddress == ipAddress);
            if (deviceInfo == null)
            {
                foreach (DeviceInfo device in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
                {
                    // try cabinets node
                    deviceInfo = device.SubDevices.FirstOrDefault(x => x.IPAddress == ipAddress);
                    if (deviceInfo != null)
                    {
                        break;
                    }
                }
            }
            return deviceInfo;
        }

        /// <summary>
        /// Unlike GetDeviceInfo, a top-level match returns that device itself, while a sub-device
        /// match returns the top-level device that holds it.
        /// </summary>
        public static DeviceInfo GetDeviceInfoParent(string ipAddress)
        {
            DeviceInfo deviceInfo = ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.FirstOrDefault(x => x.IPAddress == ipAddress);
            if (deviceInfo == null)
            {
                foreach (DeviceInfo device in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
                {
                    if (device.SubDevices.Exists(x => x.IPAddress == ipAddress ))
                    {
                        deviceInfo = device;
                        break;
                    }
                }
            }
            return deviceInfo;
        }

        /// <summary>
        /// Only top-level devices are matched by IP; the child is then the first sub-device with
        /// the given PortIndex.
        /// </summary>
        public static DeviceInfo GetDeviceInfoChild(string ipAddressParent, int portIndexChild)
        {
            DeviceInfo deviceInfoParent = ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.FirstOrDefault(x => x.IPAddress == ipAddressParent);
            if (deviceInfoParent != null)
            {
                return deviceInfoParent.SubDevices.FirstOrDefault(x => x.PortIndex == portIndexChild );
            }
            return null;
        }

        /// <summary>
        /// Only the ref values it assigns change. For pitches 19 to 22, zoneOffset is set only when
        /// the port or pairing condition holds; otherwise the caller's value is kept and used.
        /// Example: pitch 19, PortIndex 0 and zoneId 2 give width 336, offset 240 and left 336 × 1
        /// + 240 = 576; zoneId 1 gives a left equal to the offset.
        /// </summary>
        public static void GetZoneDimensions(DeviceInfo deviceInfoSBox, DeviceInfo deviceInfoCabinetGroup, int pitch, int zoneId, ref int zoneOffset, ref int zoneLeft, ref int zoneWidth)
        {
            switch (pitch)
            {
                case 19:
                    // Ports 0 and 2, or a HYBRID path with FBFB pairing, take the fixed offset for
                    // this pitch.
                    if (deviceInfoCabinetGroup.PortIndex == 0 || deviceInfoCabinetGroup.PortIndex == 2 || (deviceInfoSBox.PathType == PathTypeConst.HYBRID && deviceInfoSBox.PairingType == PairingTypeConst.FBFB))
                    {
                        zoneOffset = 240;
                    }
                    zoneWidth = 1344 / 4; //336;
                    zoneLeft = (zoneWidth * (zoneId - 1)) + zoneOffset;
                    break;
                case 20:
                    if (deviceInfoCabinetGroup.PortIndex == 0 || deviceInfoCabinetGroup.PortIndex == 2 || (deviceInfoSBox.PathType == PathTypeConst.HYBRID && deviceInfoSBox.PairingType == PairingTypeConst.FBFB))
                    {
                        zoneOffset = 240;
                    }
                    zoneWidth = 1344 / 4; //336;
                    zoneLeft = (zoneWidth * (zoneId - 1)) + zoneOffset;
                    break;
                case 21:
                    if (deviceInfoCabinetGroup.PortIndex == 0 || deviceInfoCabinetGroup.PortIndex == 2 || (deviceInfoSBox.PathType == PathTypeConst.HYBRID && deviceInfoSBox.PairingType == PairingTypeConst.FBFB))
                    {
                        zoneOffset = 0;
                    }
                    zoneWidth = 1536 / 4; //384;
                    zoneLeft = (zoneWidth * (zoneId - 1)) + zoneOffset;
                    break;
                case 22:
                    if (deviceInfoCabinetGroup.PortIndex == 0 || deviceInfoCabinetGroup.PortIndex == 2 || (deviceInfoSBox.PathType == PathTypeConst.HYBRID && deviceInfoSBox.PairingType == PairingTypeConst.FBFB))
                    {
                        zoneOffset = 30;
                    }
                    zoneWidth = 1512 / 4; //378;
                    zoneLeft = (zoneWidth * (zoneId - 1)) + zoneOffset;
                    break;
                // Any other pitch resets the outputs to offset 0, width 384 and left 0.
                default:
                    zoneOffset = 0;
                    zoneWidth = 1536 / 4; //384;
                    zoneLeft = 0;
                    break;
            }
        }

        /// <summary>
        /// Looks two levels below the given device, at each sub-device's sub-devices. It is true as
        /// soon as one is an eCabinetIWB with pitch UIHelpers.Pitch0945, and a null device gives
        /// false.
        /// </summary>
        public static bool IsIWBConnected(DeviceInfo deviceInfoSBox)
        {
            bool isIWBConnected = false;
            if (deviceInfoSBox != null)
            {
                foreach (DeviceInfo deviceInfo in deviceInfoSBox.SubDevices)
                {
                    isIWBConnected = deviceInfo.SubDevices.Any(x => x.DeviceType == DeviceType.eCabinetIWB && x.Pitch == UIHelpers.Pitch0945);
                    if (isIWBConnected)
                    {
                        break;
                    }
                }
            }
            return isIWBConnected;
        }

        /// <summary>
        /// The magnitude is 58 when the device tab is visible and 21 otherwise, and ports 8 to 15
        /// repeat the pattern of 0 to 7. Ports 0 and 1 are positive, 6 and 7 negative, while 2, 3
        /// and 4, 5 flip sign with igOrder. Example: with the tab hidden, port 4 and igOrder true
        /// give -21; ports outside 0 to 15 give 0.
        /// </summary>
        public static double GetDeviceMarginOffset(bool igOrder, int portIndex)
        {
            double deviceMarginOffset = 0;
            int NIT_display_offset = ApplicationVM.Instance.DeviceTabVisible ? 58 : 21;
            switch (portIndex)
            {
                case 0:
                case 1:
                case 8:
                case 9:
                    deviceMarginOffset = NIT_display_offset;
                    break;
                case 4:
                case 5:
                case 12:
                case 13:
                    deviceMarginOffset = igOrder ? -NIT_display_offset : NIT_display_offset;
                    break;
                case 2:
                case 3:
                case 10:
                case 11:
                    deviceMarginOffset = igOrder ? NIT_display_offset : -NIT_display_offset;
                    break;
                case 6:
                case 7:
                case 14:
                case 15:
                    deviceMarginOffset = -NIT_display_offset;
                    break;
                default:
                    deviceMarginOffset = 0;
                    break;
            }
            return deviceMarginOffset;
        }

        /// <summary>
        /// Only even ports 0 to 14 get a margin, with the left value never negative and the right
        /// value never positive; odd and other ports set both to 0. Example: tab visible, port 2
        /// and igOrder false give left 58 and right 0.
        /// </summary>
        public static void GetViewPortMargin(bool igOrder, int portIndex, ref int leftMargin, ref int rightMargin)
        {
            int NIT_display_offset = ApplicationVM.Instance.DeviceTabVisible ? 58 : 21;
            switch (portIndex)
            {
                case 0:
                case 8:
                    leftMargin = 0;
                    rightMargin = -NIT_display_offset;
                    break;
                case 2:
                case 10:
                    leftMargin = igOrder ? 0 : NIT_display_offset;
                    rightMargin = igOrder ? -NIT_display_offset : 0;
                    break;
                case 4:
                case 12:
                    leftMargin = igOrder ? NIT_display_offset : 0;
                    rightMargin = igOrder ? 0 : -NIT_display_offset;
                    break;
                case 6:
                case 14:
                    leftMargin = NIT_display_offset;
                    rightMargin = 0;
                    break;
                default:
                    leftMargin = 0;
                    rightMargin = 0;
                    break;
            }
        }
    }
}
