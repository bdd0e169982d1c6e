/*
 * Checks that the firmware of each card under an sbox (its cabinets, the cards in each cabinet's
 * SubDevices, and its IG cards) matches the highest version found in that sbox, and that sboxes of
 * one model group run the same version. Results are written into each DeviceInfo's
 * IsFirmwareVersionCheckOK flag and FirmwareVersionCheckString text. LoadFirmwareVersionCheckData
 * drives the work: for each sbox it calls the getCabinetMaximum… searches, which pick the highest
 * version by parsing the text after the last '-' as a double, then passes all six maxima to
 * updateCabinetFirmwareVersionCheckMain_FPGA_ZoneCardFPGA, which resets and rebuilds the flags and
 * text. It then groups sboxes by version prefix and lowers the flag of any sbox that differs from
 * its group's highest version. The group pass must run after the per-sbox pass, because the
 * per-sbox pass sets each sbox flag back to true.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LEDWorkflowCLIWrapper;
using LEDDisplayManagement.Helpers;
using System.Globalization;

namespace LEDDisplayManagement.ViewModel
{
    /// <summary>
    /// Holds no fields; methods find devices by address through DeviceInfoHelper.GetDeviceInfo or
    /// take them from DeviceInfoCollection, and write their results directly into those DeviceInfo
    /// objects.
    /// </summary>
    class FirmwareVersionCheckVM
    {

        /// <summary>
        /// Reads through to the tree view's collection on every access, so the sboxes checked are
        /// whatever that collection holds at the time of the call; nothing is cached here.
        /// </summary>
        public ObservableCollection<DeviceInfo> DeviceInfoCollection
        {
            get
            {
                return ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection;
            }
        }


        /// <summary>
        /// Returns the full Main version string, prefix included, whose numeric part after the last
        /// '-' is highest in the sbox at ipAddress. For IP4K outdoor model types the candidates are
        /// the cabinets' own versions; for every other type they are the versions of all cards
        /// under all cabinets, so one value covers the whole sbox.
        /// </summary>
        String getCabinetMaximumFirmwareVersionMain (string ipAddress)
        {
            // Starts empty; the first non-blank version seen becomes the reference that later
            // candidates must beat.
            string tempFirmwareVersionMain = string.Empty;
            DeviceInfo sbox = DeviceInfoHelper.GetDeviceInfo(ipAddress);
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // An address that is not found skips all work, and the method returns an empty string.
            if (sbox != null)
            {
                foreach (DeviceInfo cabinet in sbox.SubDevices)
                {
                    // Tizen Control Card, get GW Firmware Versions
                    if (sbox.ModelType != ModelType.WithoutCabinetIP)
                    {
                        // For any model type other than WithoutCabinetIP, the CLI wrapper is
                        // called with the sbox and cabinet addresses before this cabinet's
                        // versions are read below; its return value is not used here.
                        cliWrapper.GetTizenCabinetFirmwareVersions(sbox.IPAddress, cabinet.IPAddress);
                    }

                    // IP4k, Compare only cabinet Main Version
                    if (sbox.ModelType == ModelType.WithCabinetIP4KOutdoor || sbox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                    {
                        // A blank reference is replaced by whatever this cabinet holds, even a
                        // blank value, so the reference stays blank until some non-blank version
                        // arrives.
                        if (string.IsNullOrWhiteSpace(tempFirmwareVersionMain))
                        {
                            tempFirmwareVersionMain = cabinet.FirmwareVersion;
                        }
                        else if (!string.IsNullOrWhiteSpace(tempFirmwareVersionMain) && !string.IsNullOrWhiteSpace(cabinet.FirmwareVersion))
                        {
                            // Takes the text after the last '-': for "ABC-1.25" LastIndexOf gives
                            // 3, so Substring(4, 8 - 3 - 1) yields "1.25". With no '-' LastIndexOf
                            // is -1 and the whole string is kept; a trailing '-' yields an empty
                            // suffix.
                            string versionMainRef = tempFirmwareVersionMain.Substring(tempFirmwareVersionMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, tempFirmwareVersionMain.Length - tempFirmwareVersionMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                            string versionMainToCheck = cabinet.FirmwareVersion.Substring(cabinet.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, cabinet.FirmwareVersion.Length - cabinet.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                            if (!string.IsNullOrWhiteSpace(versionMainRef) && !string.IsNullOrWhiteSpace(versionMainToCheck))
                            {
                                // Parsed with the invariant culture, so '.' is the decimal point
                                // whatever the system locale; a suffix that is not a number throws
                                // FormatException, which nothing in this class catches.
                                Double versionMainRefValue = Convert.ToDouble(versionMainRef, System.Globalization.CultureInfo.InvariantCulture);
                                Double versionMainToCheckValue = Convert.ToDouble(versionMainToCheck, System.Globalization.CultureInfo.InvariantCulture);
                                // Strictly greater, so on a tie the earlier cabinet's string is
                                // kept. Example: reference "ABC-1.25" and candidate "ABC-1.30"
                                // give 1.25 and 1.30, and the candidate becomes the new reference.
                                if (versionMainToCheckValue > versionMainRefValue)
                                {
                                    // Stores the whole string, not only its numeric part, so
                                    // callers get the prefix back as well.
                                    tempFirmwareVersionMain = cabinet.FirmwareVersion;
                                }
                            }
                        }
                    }
                    else
                    {
                        // RAON, Compare only Version Main
                        foreach (DeviceInfo raonCard in cabinet.SubDevices)
                        {
                            // Same first-value rule as the cabinet branch, applied to each card
                            // under the cabinet; the reference carries over from one cabinet to
                            // the next.
                            if (string.IsNullOrWhiteSpace(tempFirmwareVersionMain))
                            {
                                tempFirmwareVersionMain = raonCard.FirmwareVersion;
                            }
                            else if (!string.IsNullOrWhiteSpace(tempFirmwareVersionMain) && !string.IsNullOrWhiteSpace(raonCard.FirmwareVersion))
                            {
                                // Suffix extraction as in the cabinet branch; when a card wins,
                                // its full string is stored.
                                string versionMainRef = tempFirmwareVersionMain.Substring(tempFirmwareVersionMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, tempFirmwareVersionMain.Length - tempFirmwareVersionMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                                string versionMainToCheck = raonCard.FirmwareVersion.Substring(raonCard.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, raonCard.FirmwareVersion.Length - raonCard.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                                if (!string.IsNullOrWhiteSpace(versionMainRef) && !string.IsNullOrWhiteSpace(versionMainToCheck))
                                {
                                    Double versionMainRefValue = Convert.ToDouble(versionMainRef, System.Globalization.CultureInfo.InvariantCulture);
                                    Double versionMainToCheckValue = Convert.ToDouble(versionMainToCheck, System.Globalization.CultureInfo.InvariantCulture);
                                    // The highest card version across every cabinet of the sbox
                                    // wins; ties keep the card seen first.
                                    if (versionMainToCheckValue > versionMainRefValue)
                                    {
                                        tempFirmwareVersionMain = raonCard.FirmwareVersion;
                                    }
                                }
                            }
                        }
                    }

                }
            }
            // Empty when the sbox is not found, has no candidates, or every candidate was blank.
            return tempFirmwareVersionMain;
        }

        /// <summary>
        /// Marks each cabinet whose cards' Main version suffix differs from the suffix of
        /// maxCabinetFirmwareVersionMain and lists those cards in the cabinet's
        /// FirmwareVersionCheckString; any mismatch also clears the sbox flag. Flags and texts are
        /// reset first, so each call replaces the previous result instead of adding to it.
        /// </summary>
        public void updateCabinetFirmwareVersionCheckMain(string ipAddress, string maxCabinetFirmwareVersionMain)
        {
            DeviceInfo sbox = DeviceInfoHelper.GetDeviceInfo(ipAddress);
            if (sbox != null)
            {
                // The sbox text is cleared here but not filled in by this method; only the sbox
                // flag changes below.
                sbox.FirmwareVersionCheckString = string.Empty;
                sbox.IsFirmwareVersionCheckOK = true;

                // Every cabinet starts as passing and is lowered only by a failing card below.
                foreach (DeviceInfo cabinet in sbox.SubDevices)
                {
                    cabinet.FirmwareVersionCheckString = string.Empty;
                    cabinet.IsFirmwareVersionCheckOK = true;

                    foreach (DeviceInfo raonCard in cabinet.SubDevices)
                    {
                        // Cards with no version are skipped and cannot fail the check.
                        if (!string.IsNullOrWhiteSpace(raonCard.FirmwareVersion))
                        {
                            // The suffixes are compared as strings, not numbers, so "1.0" and
                            // "1.00" count as different even though the maximum search parses both
                            // as 1.
                            string toBeCheckFirmwareVersionMain = raonCard.FirmwareVersion.Substring(raonCard.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, raonCard.FirmwareVersion.Length - raonCard.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                            // maxCabinetFirmwareVersionMain must not be null, since its methods
                            // are called directly; an empty value yields an empty suffix, so every
                            // card that has a version is then reported.
                            string maxFirmwareVersionMain = maxCabinetFirmwareVersionMain.Substring(maxCabinetFirmwareVersionMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, maxCabinetFirmwareVersionMain.Length - maxCabinetFirmwareVersionMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                            if (toBeCheckFirmwareVersionMain != maxFirmwareVersionMain)
                            {
                                cabinet.IsFirmwareVersionCheckOK = false;
                                sbox.IsFirmwareVersionCheckOK = false;
                                // The "ID: " prefix is written once, on the cabinet's first
                                // failing card.
                                if (cabinet.FirmwareVersionCheckString.Length == 0)
                                {
                                    cabinet.FirmwareVersionCheckString = "ID: ";
                                }
                                // For the eCX4B series a card is named as ZoneId_SetId, otherwise
                                // by SetId alone; zone 2, set 7 gives "2_7, " versus "7, ".
                                if (sbox.ModelNameSeries == ModelNameSeries.eCX4B)
                                {
                                    cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + raonCard.ZoneId.ToString() + "_" + raonCard.SetId.ToString() + ", ";
                                }
                                else
                                {
                                    cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + raonCard.SetId.ToString() + ", ";
                                }
                            }
                        }
                    }
                    // Trailing separators are removed space first, then comma: "ID: 3, 5, "
                    // becomes "ID: 3, 5," and then "ID: 3, 5". Trimming the comma first would
                    // change nothing, because the string ends in a space.
                    cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString.TrimEnd(' ');
                    cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString.TrimEnd(',');
                }
            }
        }



        /// <summary>
        /// Same search as for the Main version, but over every card's FirmwareVersionFPGA across
        /// all cabinets of the sbox, with no model-type branch; returns the full string with the
        /// highest numeric suffix, or an empty string.
        /// </summary>
        String getCabinetMaximumFirmwareVersionFPGA(string ipAddress)
        {
            string tempFirmwareVersionFPGA = string.Empty;
            DeviceInfo sbox = DeviceInfoHelper.GetDeviceInfo(ipAddress);
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            if (sbox != null)
            {
                foreach (DeviceInfo cabinet in sbox.SubDevices)
                {
                    foreach (DeviceInfo raonCard in cabinet.SubDevices)
                    {
                        // A blank reference is replaced even by a blank value, so the first
                        // non-blank FPGA version becomes the reference.
                        if (string.IsNullOrWhiteSpace(tempFirmwareVersionFPGA))
                        {
                            tempFirmwareVersionFPGA = raonCard.FirmwareVersionFPGA;
                        }
                        else if (!string.IsNullOrWhiteSpace(tempFirmwareVersionFPGA) && !string.IsNullOrWhiteSpace(raonCard.FirmwareVersionFPGA))
                        {
                            string versionFPGARef = tempFirmwareVersionFPGA.Substring(tempFirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, tempFirmwareVersionFPGA.Length - tempFirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                            string versionFPGAToCheck = raonCard.FirmwareVersionFPGA.Substring(raonCard.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, raonCard.FirmwareVersionFPGA.Length - raonCard.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                            if (!string.IsNullOrWhiteSpace(versionFPGARef) && !string.IsNullOrWhiteSpace(versionFPGAToCheck))
                            {
                                Double versionFPGARefValue = Convert.ToDouble(versionFPGARef, System.Globalization.CultureInfo.InvariantCulture);
                                Double versionFPGAToCheckValue = Convert.ToDouble(versionFPGAToCheck, System.Globalization.CultureInfo.InvariantCulture);
                                // Strict comparison, so ties keep the earlier card.
                                if (versionFPGAToCheckValue > versionFPGARefValue)
                                {
                                    tempFirmwareVersionFPGA = raonCard.FirmwareVersionFPGA;
                                }
                            }
                        }
                    }
                }
            }
            return tempFirmwareVersionFPGA;
        }

        /// <summary>
        /// FPGA counterpart of updateCabinetFirmwareVersionCheckMain. It resets the sbox and
        /// cabinet results, then lists each card whose FPGA suffix text differs from the maximum's
        /// suffix, using the same "ID: " prefix, ZoneId_SetId naming for eCX4B and
        /// trailing-separator trim.
        /// </summary>
        public void updateCabinetFirmwareVersionCheckFPGA(string ipAddress, string maxCabinetFirmwareVersionFPGA)
        {
            DeviceInfo sbox = DeviceInfoHelper.GetDeviceInfo(ipAddress);
            if (sbox != null)
            {
                sbox.FirmwareVersionCheckString = string.Empty;
                sbox.IsFirmwareVersionCheckOK = true;

                foreach (DeviceInfo cabinet in sbox.SubDevices)
                {
                    cabinet.FirmwareVersionCheckString = string.Empty;
                    cabinet.IsFirmwareVersionCheckOK = true;

                    foreach (DeviceInfo raonCard in cabinet.SubDevices)
                    {
                        // Cards without an FPGA version are not checked.
                        if (!string.IsNullOrWhiteSpace(raonCard.FirmwareVersionFPGA))
                        {
                            string toBeCheckFirmwareVersionFPGA = raonCard.FirmwareVersionFPGA.Substring(raonCard.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, raonCard.FirmwareVersionFPGA.Length - raonCard.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                            string maxFirmwareVersionFPGA = maxCabinetFirmwareVersionFPGA.Substring(maxCabinetFirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, maxCabinetFirmwareVersionFPGA.Length - maxCabinetFirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                            if (toBeCheckFirmwareVersionFPGA != maxFirmwareVersionFPGA)
                            {
                                cabinet.IsFirmwareVersionCheckOK = false;
                                sbox.IsFirmwareVersionCheckOK = false;
                                if (cabinet.FirmwareVersionCheckString.Length == 0)
                                {
                                    cabinet.FirmwareVersionCheckString = "ID: ";
                                }
                                if (sbox.ModelNameSeries == ModelNameSeries.eCX4B)
                                {
                                    cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + raonCard.ZoneId.ToString() + "_" + raonCard.SetId.ToString() + ", ";
                                }
                                else
                                {
                                    cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + raonCard.SetId.ToString() + ", ";
                                }
                            }
                        }
                    }
                    // Space first, then comma, for the same reason as in the Main check.
                    cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString.TrimEnd(' ');
                    cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString.TrimEnd(',');
                }
            }
        }


        /// <summary>
        /// Returns the highest FirmwareVersion among the sboxes of one group, chosen by the numeric
        /// part after the last '-'. Ties keep the earlier sbox, and blank values are skipped once a
        /// reference exists. Returns empty for an empty group or one whose versions are all blank.
        /// </summary>
        public String getSBoxMaximumFirmwareVersionMain(IGrouping<string, DeviceInfo> group)
        {
            // Compare within Model ( screen of the same size & same type)
            string tempMaximumFirmwareVersionMain = string.Empty;
            // The first sbox seeds the reference unless its version is blank, in which case the
            // next one is tried.
            foreach (DeviceInfo item in group)
            {
                if (string.IsNullOrWhiteSpace(tempMaximumFirmwareVersionMain))
                {
                    tempMaximumFirmwareVersionMain = item.FirmwareVersion;
                }
                else if (!string.IsNullOrWhiteSpace(tempMaximumFirmwareVersionMain) && !string.IsNullOrWhiteSpace(item.FirmwareVersion))
                {
                    string refFirmwareVersion = tempMaximumFirmwareVersionMain.Substring(tempMaximumFirmwareVersionMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, tempMaximumFirmwareVersionMain.Length - tempMaximumFirmwareVersionMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                    string firmwareVersionToCheck = item.FirmwareVersion.Substring(item.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, item.FirmwareVersion.Length - item.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                    if (!string.IsNullOrWhiteSpace(refFirmwareVersion) && !string.IsNullOrWhiteSpace(firmwareVersionToCheck))
                    {
                        // A non-numeric suffix throws FormatException here, and it propagates out
                        // of LoadFirmwareVersionCheckData.
                        Double refFirmwareVersionValue = Convert.ToDouble(refFirmwareVersion, System.Globalization.CultureInfo.InvariantCulture);
                        Double firmwareVersionToCheckValue = Convert.ToDouble(firmwareVersionToCheck, System.Globalization.CultureInfo.InvariantCulture);
                        // Strict comparison, so equal suffixes keep the sbox seen first.
                        if (firmwareVersionToCheckValue > refFirmwareVersionValue)
                        {
                            tempMaximumFirmwareVersionMain = item.FirmwareVersion;
                        }
                    }
                }
            }
            return tempMaximumFirmwareVersionMain;
        }

        /// <summary>
        /// Clears IsFirmwareVersionCheckOK for each sbox in the group whose full FirmwareVersion
        /// differs from the group maximum and whose ModelNameSeries equals the reference series. It
        /// only ever sets the flag to false, so the flag must already have been reset to true by
        /// the per-sbox pass.
        /// </summary>
        public void updateSBoxFirmwareVersionCheckMain(IGrouping<string, DeviceInfo> group, string maxSBoxFirmwareVersionMain, ModelNameSeries maxSBoxModelNameSeriesMain)
        {
            // Compare within Model ( screen of the same size & same type)
            foreach (DeviceInfo item in group)
            {
                // Unlike the cabinet checks, this compares the whole version string, prefix
                // included. With maximum "ABC-2.0", an sbox of the same series reporting "ABC-1.9"
                // is flagged, while one of another series or with a blank version is left alone.
                if (!string.IsNullOrWhiteSpace(item.FirmwareVersion) && item.FirmwareVersion != maxSBoxFirmwareVersionMain && maxSBoxModelNameSeriesMain == item.ModelNameSeries)
                {
                    item.IsFirmwareVersionCheckOK = false;
                }
                
            }
        }


        /// <summary>
        /// Runs the whole check: first each sbox's cabinets and cards against that sbox's own
        /// maxima, then sboxes against each other within a group. Reversing the two loops would let
        /// the per-sbox reset to true erase the group result.
        /// </summary>
        public void LoadFirmwareVersionCheckData()
        {
            foreach (DeviceInfo sbox in DeviceInfoCollection)
            {
                // All six maxima are found by separate lookups of the same address before the
                // update runs, because the update compares each card against finished maxima, not
                // running ones.
                string maxCabinetFirmwareVersionMain = getCabinetMaximumFirmwareVersionMain(sbox.IPAddress);
                string maxCabinetFirmwareVersionFPGA = getCabinetMaximumFirmwareVersionFPGA(sbox.IPAddress);
                // The zone card FPGA maximum comes from the cabinets' own FPGA versions, while
                // maxCabinetFirmwareVersionFPGA comes from the cards under them.
                string maxCabinetFirmwareVersionZoneCardFPGA = getCabinetMaximumFirmwareVersionZCardFPGA(sbox.IPAddress);
                string maxCabinetFirmwareVersionIGCardMain = getCabinetMaximumFirmwareVersionIGCardMain(sbox.IPAddress);
                string maxCabinetFirmwareVersionIGCardFPGA = getCabinetMaximumFirmwareVersionIGCardFPGA(sbox.IPAddress);
                string maxCabinetFirmwareVersionIGMICOM = getCabinetMaximumFirmwareVersionIGMICOM(sbox.IPAddress);
                updateCabinetFirmwareVersionCheckMain_FPGA_ZoneCardFPGA(sbox.IPAddress, maxCabinetFirmwareVersionMain, maxCabinetFirmwareVersionFPGA, maxCabinetFirmwareVersionZoneCardFPGA, maxCabinetFirmwareVersionIGCardMain, maxCabinetFirmwareVersionIGCardFPGA, maxCabinetFirmwareVersionIGMICOM);
            }

            // Compare within Model ( screen of the same size & same type)
            foreach (IGrouping<string, DeviceInfo> group in DeviceInfoCollection.Where(sbox => sbox.FirmwareVersion.Length > 0).GroupBy(sbox => sbox.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) > 0 ? sbox.FirmwareVersion.Substring(0, sbox.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1) : sbox.FirmwareVersion))
            {
                // Groups contain only sboxes with a non-empty FirmwareVersion (a null one would
                // throw on Length). Each group is keyed by the text before the last '-' minus its
                // final character: for "ABCD-1.5" the '-' is at 4 and Substring(0, 3) gives "ABC".
                // A version with no '-', or whose only '-' is its first character, is its own key.
                string maxSBoxFirmwareVersionMain = getSBoxMaximumFirmwareVersionMain(group);
                // The series of the first sbox in the group with a non-blank version; only sboxes
                // of this series can be flagged in the next call.
                ModelNameSeries maxSBoxModelNameSeriesMain = getSBoxModelNameSeriesMain(group);
                // Only flags are lowered; the texts stay as the per-sbox pass wrote them.
                updateSBoxFirmwareVersionCheckMain(group, maxSBoxFirmwareVersionMain, maxSBoxModelNameSeriesMain);
            }
        }

        /// <summary>
        /// Rebuilds every cabinet's result for the sbox at ipAddress against the six maxima. It
        /// covers card Main and FPGA versions, the cabinet's own Main and FPGA for IP4K outdoor
        /// types, and IG card Main, FPGA and MICOM when IG cards are used. Mismatches are collected
        /// into one list per kind and joined into FirmwareVersionCheckString, and a non-empty text
        /// clears both the cabinet flag and the sbox flag.
        /// </summary>
        public void updateCabinetFirmwareVersionCheckMain_FPGA_ZoneCardFPGA(string ipAddress, string maxCabinetFirmwareVersionMain, string maxCabinetFirmwareVersionFPGA, string maxCabinetFirmwareVersionZoneCardFPGA, 
            string maxCabinetFirmwareVersionIGCardMain, string maxCabinetFirmwareVersionIGCardFPGA, string maxCabinetFirmwareVersionIGMICOM)
        
        {
            DeviceInfo sbox = DeviceInfoHelper.GetDeviceInfo(ipAddress);
            if (sbox != null)
            {
                // Reset before the cabinet loop so that a failure from an earlier run does not
                // persist; the sbox text is only cleared, never filled, here.
                sbox.FirmwareVersionCheckString = string.Empty;
                sbox.IsFirmwareVersionCheckOK = true;

                foreach (DeviceInfo cabinet in sbox.SubDevices)
                {
                    // Cabinet results start over on each call; only mismatches found in this pass
                    // can lower them.
                    cabinet.FirmwareVersionCheckString = string.Empty;
                    cabinet.IsFirmwareVersionCheckOK = true;

                    // Six separate lists keep each kind apart, so they can be joined in a fixed
                    // order below regardless of the order in which cards were visited.
                    string FirmwareCheckStringCardMain = string.Empty;
                    string FirmwareCheckStringCardFPGA = string.Empty;
                    string FirmwareCheckStringZoneCardFPGA = string.Empty;
                    string FirmwareCheckStringIGCardMain = string.Empty;
                    string FirmwareCheckStringIGCardFPGA = string.Empty;
                    string FirmwareCheckStringIGMICOM = string.Empty;

                    if (!string.IsNullOrWhiteSpace(cabinet.FirmwareVersion))
                    {
                        // For IP4K outdoor types the cabinet itself holds the versions. They are
                        // compared as whole strings, and a mismatch adds only a label, not card
                        // IDs. Both checks sit inside the non-blank test on the cabinet's Main
                        // version, so a cabinet without one also skips the zone card FPGA check.
                        if (sbox.ModelType == ModelType.WithCabinetIP4KOutdoor || sbox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                        {
                            if (cabinet.FirmwareVersion != maxCabinetFirmwareVersionMain)
                            {
                                FirmwareCheckStringCardMain = "Main, ";
                            }
                            // Unlike the card checks, a blank cabinet FPGA version is not skipped
                            // here: it differs from any non-empty maximum and is reported.
                            if (cabinet.FirmwareVersionFPGA != maxCabinetFirmwareVersionZoneCardFPGA)
                            {
                                FirmwareCheckStringZoneCardFPGA = "Zone Card FPGA, ";
                            }
                        }
                    }

                    // IGIP 
                    // Not checked for IP4k Outdoor, regardless of UseIGIP
                    if (sbox.ModelType != ModelType.WithCabinetIP4KOutdoor && sbox.ModelType != ModelType.WithCabinetIP4KOutdoorFascia && sbox.UseIGIP == true)
                    {
                        foreach (DeviceInfo igipCard in sbox.SubDevicesIG)
                        {
                            // Every IG card of the sbox is visited for each cabinet and filtered
                            // by the sbox address passed in, not by the cabinet, so each cabinet
                            // of the sbox receives the same IG results. The IG maxima were taken
                            // over all IG cards of the sbox without this filter.
                            if (igipCard.IPAddressParent == ipAddress)
                            {
                                if (!string.IsNullOrWhiteSpace(igipCard.FirmwareVersion))
                                {
                                    // The suffix text after the last '-' is compared as a string,
                                    // as in the card checks; each mismatching IG card adds an
                                    // entry such as "4(IG Card Main), " for set 4.
                                    string versionIGCardMain = igipCard.FirmwareVersion.Substring(igipCard.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, igipCard.FirmwareVersion.Length - igipCard.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                                    string checkVersionIGCardMain = maxCabinetFirmwareVersionIGCardMain.Substring(maxCabinetFirmwareVersionIGCardMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, maxCabinetFirmwareVersionIGCardMain.Length - maxCabinetFirmwareVersionIGCardMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                                    if (versionIGCardMain != checkVersionIGCardMain)
                                    {
                                        FirmwareCheckStringIGCardMain = FirmwareCheckStringIGCardMain + igipCard.SetId.ToString() + "(IG Card Main), ";
                                    }
                                }

                                if (!string.IsNullOrWhiteSpace(igipCard.FirmwareVersionFPGA))
                                {
                                    string versionIGCardFPGA = igipCard.FirmwareVersionFPGA.Substring(igipCard.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, igipCard.FirmwareVersionFPGA.Length - igipCard.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                                    string checkVersionIGCardFPGA = maxCabinetFirmwareVersionIGCardFPGA.Substring(maxCabinetFirmwareVersionIGCardFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, maxCabinetFirmwareVersionIGCardFPGA.Length - maxCabinetFirmwareVersionIGCardFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                                    if (versionIGCardFPGA != checkVersionIGCardFPGA)
                                    {
                                        FirmwareCheckStringIGCardFPGA = FirmwareCheckStringIGCardFPGA + igipCard.SetId.ToString() + "(IG Card FPGA), ";
                                    }
                                }

                                // MICOM versions come from FirmwareVersionSUBMICOM and are checked
                                // against maxCabinetFirmwareVersionIGMICOM in the same way.
                                if (!string.IsNullOrWhiteSpace(igipCard.FirmwareVersionSUBMICOM))
                                {
                                    string versionIGCardMICOM = igipCard.FirmwareVersionSUBMICOM.Substring(igipCard.FirmwareVersionSUBMICOM.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, igipCard.FirmwareVersionSUBMICOM.Length - igipCard.FirmwareVersionSUBMICOM.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                                    string checkVersionIGCardMICOM = maxCabinetFirmwareVersionIGMICOM.Substring(maxCabinetFirmwareVersionIGMICOM.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, maxCabinetFirmwareVersionIGMICOM.Length - maxCabinetFirmwareVersionIGMICOM.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                                    if (versionIGCardMICOM != checkVersionIGCardMICOM)
                                    {
                                        FirmwareCheckStringIGMICOM = FirmwareCheckStringIGMICOM + igipCard.SetId.ToString() + "(IG MICOM), ";
                                    }
                                }
                            }
                        }
                    }

                    // Cards whose AliveStatus is false are skipped entirely, so they neither fail
                    // the check nor appear in the text.
                    foreach (DeviceInfo raonCard in cabinet.SubDevices)
                    {
                        // GEN2 Card Firmware Version Check
                        if (raonCard.AliveStatus)   // GEN2 Card is Alive
                        {
                            // Main Version Check, not performed for IP4k Outdoor
                            if (sbox.ModelType != ModelType.WithCabinetIP4KOutdoor
                                && sbox.ModelType != ModelType.WithCabinetIP4KOutdoorFascia
                                && !string.IsNullOrWhiteSpace(raonCard.FirmwareVersion))
                            {
                                // Each failing card adds an entry such as "5(Main), " for set 5.
                                // This check is skipped for IP4K outdoor types, whose Main maximum
                                // was taken from the cabinet versions rather than the cards.
                                string toBeCheckFirmwareVersionMain = raonCard.FirmwareVersion.Substring(raonCard.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, raonCard.FirmwareVersion.Length - raonCard.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                                string maxFirmwareVersionMain = maxCabinetFirmwareVersionMain.Substring(maxCabinetFirmwareVersionMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, maxCabinetFirmwareVersionMain.Length - maxCabinetFirmwareVersionMain.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                                if (toBeCheckFirmwareVersionMain != maxFirmwareVersionMain)
                                {
                                    FirmwareCheckStringCardMain = FirmwareCheckStringCardMain + raonCard.SetId.ToString() + "(Main), ";
                                }
                            }

                            // FPGA Version Check
                            if (!string.IsNullOrWhiteSpace(raonCard.FirmwareVersionFPGA))
                            {
                                // FPGA is checked for every model type; failing cards are named
                                // ZoneId_SetId for eCX4B and SetId otherwise, each followed by
                                // "(FPGA), ".
                                string toBeCheckFirmwareVersionFPGA = raonCard.FirmwareVersionFPGA.Substring(raonCard.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, raonCard.FirmwareVersionFPGA.Length - raonCard.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                                string maxFirmwareVersionFPGA = maxCabinetFirmwareVersionFPGA.Substring(maxCabinetFirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, maxCabinetFirmwareVersionFPGA.Length - maxCabinetFirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                                if (toBeCheckFirmwareVersionFPGA != maxFirmwareVersionFPGA)
                                {
                                    if (sbox.ModelNameSeries == ModelNameSeries.eCX4B)
                                    {
                                        FirmwareCheckStringCardFPGA = FirmwareCheckStringCardFPGA + raonCard.ZoneId.ToString() + "_" + raonCard.SetId.ToString() + "(FPGA), ";
                                    }
                                    else
                                    {
                                        FirmwareCheckStringCardFPGA = FirmwareCheckStringCardFPGA + raonCard.SetId.ToString() + "(FPGA), ";
                                    }
                                }
                            }
                        }
                    }

                    // Each list loses its trailing ", " by trimming spaces and then commas, so
                    // "2(Main), 5(Main), " becomes "2(Main), 5(Main)"; an empty list stays empty.
                    FirmwareCheckStringCardMain = FirmwareCheckStringCardMain.TrimEnd(' ');
                    FirmwareCheckStringCardMain = FirmwareCheckStringCardMain.TrimEnd(',');

                    FirmwareCheckStringCardFPGA = FirmwareCheckStringCardFPGA.TrimEnd(' ');
                    FirmwareCheckStringCardFPGA = FirmwareCheckStringCardFPGA.TrimEnd(',');

                    FirmwareCheckStringZoneCardFPGA = FirmwareCheckStringZoneCardFPGA.TrimEnd(' ');
                    FirmwareCheckStringZoneCardFPGA = FirmwareCheckStringZoneCardFPGA.TrimEnd(',');

                    FirmwareCheckStringIGCardMain = FirmwareCheckStringIGCardMain.TrimEnd(' ');
                    FirmwareCheckStringIGCardMain = FirmwareCheckStringIGCardMain.TrimEnd(',');

                    FirmwareCheckStringIGCardFPGA = FirmwareCheckStringIGCardFPGA.TrimEnd(' ');
                    FirmwareCheckStringIGCardFPGA = FirmwareCheckStringIGCardFPGA.TrimEnd(',');

                    FirmwareCheckStringIGMICOM = FirmwareCheckStringIGMICOM.TrimEnd(' ');
                    FirmwareCheckStringIGMICOM = FirmwareCheckStringIGMICOM.TrimEnd(',');

                    // Assembly order is fixed: Main, zone card FPGA, card FPGA, then IG Main, IG
                    // FPGA and IG MICOM, joined with ", ". For IP4K outdoor types the cabinet
                    // labels are joined plainly, giving for example "Main, Zone Card FPGA".
                    if (sbox.ModelType == ModelType.WithCabinetIP4KOutdoor || sbox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                    {
                        if (FirmwareCheckStringCardMain != string.Empty)
                        {
                            cabinet.FirmwareVersionCheckString = FirmwareCheckStringCardMain;
                        }
                        if (FirmwareCheckStringZoneCardFPGA != string.Empty)
                        {
                            if (cabinet.FirmwareVersionCheckString.Length > 0)
                            {
                                // The separator is needed only when the Main label was written
                                // first.
                                cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + ", ";
                            }
                            cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + FirmwareCheckStringZoneCardFPGA;
                        }
                    }
                    else
                    {
                        // For other types the card Main list opens the text with "ID: ", as in
                        // "ID: 2(Main), 5(Main)"; the text was cleared at the top of the loop, so
                        // this assignment starts it afresh.
                        if (FirmwareCheckStringCardMain != string.Empty)
                        {
                            cabinet.FirmwareVersionCheckString = "ID: ";
                            cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + FirmwareCheckStringCardMain;
                        }
                    }

                    // Each later list starts its own "ID: " group, preceded by ", " when text
                    // already exists. Main mismatches on sets 2 and 5 plus an FPGA mismatch on set
                    // 3 give "ID: 2(Main), 5(Main), ID: 3(FPGA)".
                    if (FirmwareCheckStringCardFPGA != string.Empty )
                    {
                        if (cabinet.FirmwareVersionCheckString.Length == 0)
                        {
                            cabinet.FirmwareVersionCheckString = "ID: ";
                        }
                        else
                        {
                            cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + ", " + "ID: ";
                        }
                        cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + FirmwareCheckStringCardFPGA;
                    }

                    // The IG lists can only be non-empty under this same condition; each one is
                    // added as its own "ID: " group in the same way as the FPGA list.
                    if (sbox.ModelType != ModelType.WithCabinetIP4KOutdoor && sbox.ModelType != ModelType.WithCabinetIP4KOutdoorFascia && sbox.UseIGIP == true)
                    {
                        if (FirmwareCheckStringIGCardMain != string.Empty)
                        {
                            if (cabinet.FirmwareVersionCheckString.Length == 0)
                            {
                                cabinet.FirmwareVersionCheckString = "ID: ";
                            }
                            else
                            {
                                cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + ", " + "ID: ";
                            }
                            cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + FirmwareCheckStringIGCardMain;
                        }

                        if (FirmwareCheckStringIGCardFPGA != string.Empty)
                        {
                            if (cabinet.FirmwareVersionCheckString.Length == 0)
                            {
                                cabinet.FirmwareVersionCheckString = "ID: ";
                            }
                            else
                            {
                                cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + ", " + "ID: ";
                            }
                            cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + FirmwareCheckStringIGCardFPGA;
                        }

                        if (FirmwareCheckStringIGMICOM != string.Empty)
                        {
                            if (cabinet.FirmwareVersionCheckString.Length == 0)
                            {
                                cabinet.FirmwareVersionCheckString = "ID: ";
                            }
                            else
                            {
                                cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + ", " + "ID: ";
                            }
                            cabinet.FirmwareVersionCheckString = cabinet.FirmwareVersionCheckString + FirmwareCheckStringIGMICOM;
                        }
                    }

                    // The flags follow the text: any reported item of any kind clears both the
                    // cabinet flag and the sbox flag, while a cabinet with empty text keeps the
                    // true value set at the top of its loop.
                    if (cabinet.FirmwareVersionCheckString != string.Empty)
                    {
                        cabinet.IsFirmwareVersionCheckOK = false;
                        sbox.IsFirmwareVersionCheckOK = false;

                    }
                }
            }
        }

        /// <summary>
        /// Returns the ModelNameSeries of the first sbox in the group with a non-blank
        /// FirmwareVersion. While versions are blank the series keeps being overwritten, so if all
        /// are blank the last sbox's series is returned, and eUnknown is returned for an empty
        /// group.
        /// </summary>
        public ModelNameSeries getSBoxModelNameSeriesMain(IGrouping<string, DeviceInfo> group)
        {
            // Compare within Model ( screen of the same size & same type)
            string tempMaximumFirmwareVersionMain = string.Empty;
            ModelNameSeries refSBoxModelNameSeries = ModelNameSeries.eUnknown;
            foreach (DeviceInfo item in group)
            {
                // Once a non-blank version is stored, this branch is not taken again, which fixes
                // the series to that sbox.
                if (string.IsNullOrWhiteSpace(tempMaximumFirmwareVersionMain))
                {
                    refSBoxModelNameSeries = item.ModelNameSeries;
                    tempMaximumFirmwareVersionMain = item.FirmwareVersion;
                }
            }
            return refSBoxModelNameSeries;
        }

        /// <summary>
        /// Returns the highest IG card Main version over every IG card of the sbox, whatever its
        /// parent address, using the same numeric-suffix rule. Returns empty when the sbox is not
        /// found, has no IG cards, or does not use IG.
        /// </summary>
        String getCabinetMaximumFirmwareVersionIGCardMain(string ipAddress)
        {
            string tempFirmwareVersionIG = string.Empty;
            DeviceInfo sbox = DeviceInfoHelper.GetDeviceInfo(ipAddress);
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            if (sbox != null)
            {
                // If IGIP is not used, return version as string.Empty.
                if (sbox.UseIGIP == false)
                {
                    // The early return leaves the maximum empty; the update method skips the IG
                    // checks in that case as well.
                    return tempFirmwareVersionIG;
                }

                foreach (DeviceInfo igipCard in sbox.SubDevicesIG)
                {
                    if (string.IsNullOrWhiteSpace(tempFirmwareVersionIG))
                    {
                        // As in the other searches, a blank first value is replaced by the next
                        // card's value.
                        tempFirmwareVersionIG = igipCard.FirmwareVersion;
                    }
                    else if (!string.IsNullOrWhiteSpace(tempFirmwareVersionIG) && !string.IsNullOrWhiteSpace(igipCard.FirmwareVersion))
                    {
                        string refFirmwareVersionIG = tempFirmwareVersionIG.Substring(tempFirmwareVersionIG.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, tempFirmwareVersionIG.Length - tempFirmwareVersionIG.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                        string toBeCheckFirmwareVersionIG = igipCard.FirmwareVersion.Substring(igipCard.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, igipCard.FirmwareVersion.Length - igipCard.FirmwareVersion.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                        if (!string.IsNullOrWhiteSpace(refFirmwareVersionIG) && !string.IsNullOrWhiteSpace(toBeCheckFirmwareVersionIG))
                        {
                            // A non-numeric suffix throws FormatException here, and it is not
                            // caught in this class.
                            Double versionIGCardMainRefValue = Convert.ToDouble(refFirmwareVersionIG, System.Globalization.CultureInfo.InvariantCulture);
                            Double versionIGCardMainToCheckValue = Convert.ToDouble(toBeCheckFirmwareVersionIG, System.Globalization.CultureInfo.InvariantCulture);
                            if (versionIGCardMainToCheckValue > versionIGCardMainRefValue)
                            {
                                tempFirmwareVersionIG = igipCard.FirmwareVersion;
                            }
                        }
                    }
                }
            }
            return tempFirmwareVersionIG;
        }

        /// <summary>
        /// IG card FPGA counterpart: the same search over the IG cards' FirmwareVersionFPGA, with
        /// the same empty result when IG is not used.
        /// </summary>
        String getCabinetMaximumFirmwareVersionIGCardFPGA(string ipAddress)
        {
            string tempFirmwareVersionIG = string.Empty;
            DeviceInfo sbox = DeviceInfoHelper.GetDeviceInfo(ipAddress);
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            if (sbox != null)
            {
                // If IGIP is not used, return version as string.Empty.
                if (sbox.UseIGIP == false)
                {
                    return tempFirmwareVersionIG;
                }

                foreach (DeviceInfo igipCard in sbox.SubDevicesIG)
                {
                    if (string.IsNullOrWhiteSpace(tempFirmwareVersionIG))
                    {
                        tempFirmwareVersionIG = igipCard.FirmwareVersionFPGA;
                    }
                    else if (!string.IsNullOrWhiteSpace(tempFirmwareVersionIG) && !string.IsNullOrWhiteSpace(igipCard.FirmwareVersionFPGA))
                    {
                        string refFirmwareVersionIG = tempFirmwareVersionIG.Substring(tempFirmwareVersionIG.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, tempFirmwareVersionIG.Length - tempFirmwareVersionIG.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                        string toBeCheckFirmwareVersionIG = igipCard.FirmwareVersionFPGA.Substring(igipCard.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, igipCard.FirmwareVersionFPGA.Length - igipCard.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                        if (!string.IsNullOrWhiteSpace(refFirmwareVersionIG) && !string.IsNullOrWhiteSpace(toBeCheckFirmwareVersionIG))
                        {
                            Double versionIGCardFPGARefValue = Convert.ToDouble(refFirmwareVersionIG, System.Globalization.CultureInfo.InvariantCulture);
                            Double versionIGCardFPGAToCheckValue = Convert.ToDouble(toBeCheckFirmwareVersionIG, System.Globalization.CultureInfo.InvariantCulture);
                            if (versionIGCardFPGAToCheckValue > versionIGCardFPGARefValue)
                            {
                                tempFirmwareVersionIG = igipCard.FirmwareVersionFPGA;
                            }
                        }
                    }
                }
            }
            return tempFirmwareVersionIG;
        }

        /// <summary>
        /// IG MICOM counterpart, reading FirmwareVersionSUBMICOM; despite the FPGA in the local
        /// variable names, the values compared here are MICOM versions.
        /// </summary>
        String getCabinetMaximumFirmwareVersionIGMICOM(string ipAddress)
        {
            string tempFirmwareVersionIG = string.Empty;
            DeviceInfo sbox = DeviceInfoHelper.GetDeviceInfo(ipAddress);
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            if (sbox != null)
            {
                // If IGIP is not used, return version as string.Empty.
                if (sbox.UseIGIP == false)
                {
                    return tempFirmwareVersionIG;
                }

                foreach (DeviceInfo igipCard in sbox.SubDevicesIG)
                {
                    if (string.IsNullOrWhiteSpace(tempFirmwareVersionIG))
                    {
                        tempFirmwareVersionIG = igipCard.FirmwareVersionSUBMICOM;
                    }
                    else if (!string.IsNullOrWhiteSpace(tempFirmwareVersionIG) && !string.IsNullOrWhiteSpace(igipCard.FirmwareVersionSUBMICOM))
                    {
                        string refFirmwareVersionIG = tempFirmwareVersionIG.Substring(tempFirmwareVersionIG.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, tempFirmwareVersionIG.Length - tempFirmwareVersionIG.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                        string toBeCheckFirmwareVersionIG = igipCard.FirmwareVersionSUBMICOM.Substring(igipCard.FirmwareVersionSUBMICOM.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, igipCard.FirmwareVersionSUBMICOM.Length - igipCard.FirmwareVersionSUBMICOM.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                        if (!string.IsNullOrWhiteSpace(refFirmwareVersionIG) && !string.IsNullOrWhiteSpace(toBeCheckFirmwareVersionIG))
                        {
                            Double versionIGCardFPGARefValue = Convert.ToDouble(refFirmwareVersionIG, System.Globalization.CultureInfo.InvariantCulture);
                            Double versionIGCardFPGAToCheckValue = Convert.ToDouble(toBeCheckFirmwareVersionIG, System.Globalization.CultureInfo.InvariantCulture);
                            if (versionIGCardFPGAToCheckValue > versionIGCardFPGARefValue)
                            {
                                tempFirmwareVersionIG = igipCard.FirmwareVersionSUBMICOM;
                            }
                        }
                    }
                }
            }
            return tempFirmwareVersionIG;
        }

        /// <summary>
        /// Returns the highest FPGA version held by the cabinets themselves, not by their cards;
        /// the update method uses it as the zone card FPGA reference for IP4K outdoor types. It
        /// uses the same numeric-suffix rule, strict comparison and empty result as the other
        /// searches.
        /// </summary>
        String getCabinetMaximumFirmwareVersionZCardFPGA(string ipAddress)
        {
            string tempFirmwareVersionFPGA = string.Empty;
            DeviceInfo sbox = DeviceInfoHelper.GetDeviceInfo(ipAddress);
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            if (sbox != null)
            {
                foreach (DeviceInfo cabinet in sbox.SubDevices)
                {
                    // The first non-blank cabinet FPGA version becomes the reference.
                    if (string.IsNullOrWhiteSpace(tempFirmwareVersionFPGA))
                    {
                        tempFirmwareVersionFPGA = cabinet.FirmwareVersionFPGA;
                    }
                    else if (!string.IsNullOrWhiteSpace(tempFirmwareVersionFPGA) && !string.IsNullOrWhiteSpace(cabinet.FirmwareVersionFPGA))
                    {
                        string versionFPGARef = tempFirmwareVersionFPGA.Substring(tempFirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, tempFirmwareVersionFPGA.Length - tempFirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);
                        string versionFPGAToCheck = cabinet.FirmwareVersionFPGA.Substring(cabinet.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) + 1, cabinet.FirmwareVersionFPGA.Length - cabinet.FirmwareVersionFPGA.LastIndexOf("-", StringComparison.InvariantCultureIgnoreCase) - 1);

                        if (!string.IsNullOrWhiteSpace(versionFPGARef) && !string.IsNullOrWhiteSpace(versionFPGAToCheck))
                        {
                            Double versionFPGARefValue = Convert.ToDouble(versionFPGARef, System.Globalization.CultureInfo.InvariantCulture);
                            Double versionFPGAToCheckValue = Convert.ToDouble(versionFPGAToCheck, System.Globalization.CultureInfo.InvariantCulture);
                            // "ABC-3" followed by "ABC-10" parse as 3 and 10, so the later cabinet
                            // wins, whereas as text "3" would sort after "10".
                            if (versionFPGAToCheckValue > versionFPGARefValue)
                            {
                                tempFirmwareVersionFPGA = cabinet.FirmwareVersionFPGA;
                            }
                        }
                    }
                }
            }
            return tempFirmwareVersionFPGA;
        }

    }
}
