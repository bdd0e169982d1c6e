/*
 * Copies an SBox device's DeviceInfo snapshot into records held by the LEDWorkflowCLIWrapper
 * database layer. AddSboxDataDB builds one ManagedSBoxData, mostly by direct assignment, with a
 * few fields scaled or converted and many settings translated through UIHelpers lookup tables. It
 * hands that object to the wrapper, then calls the three sibling methods here and
 * AddDisplayHealthStatusDB to store the device's other record sets. Each sibling keys its rows by
 * the device's IPAddress string, so every write for one device shares that key. Every method gets
 * the wrapper through GetInstance() on each call rather than keeping it in a field.
 */
using System.Linq;
using LEDWorkflowCLIWrapper;
using LEDDisplayManagement.Helpers;

namespace LEDDisplayManagement.ViewModel
{
    internal partial class ApplicationVM
    {
        #region ApplicationVM_AddDeviceInfo
        /// <summary>
        /// Builds the main record for one device and then writes its linked records; deviceInfoSBox
        /// must be non-null, as must its PINHelper, SourceSignalInformationData,
        /// ConnectedSourceList and SupportedSourceList, because each is dereferenced without a
        /// check and a null one throws NullReferenceException partway through, after earlier writes
        /// have already gone to the wrapper.
        /// </summary>
        public void AddSboxDataDB(DeviceInfo deviceInfoSBox)
        {
            // The shared wrapper instance returned by GetInstance() is used for the main write at
            // the end of this method.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper lwg = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // The six category flags all start false here and nothing later in this method sets
            // any of them to true, so every record this method writes carries them cleared.
            ManagedSBoxData managedsboxdata = new ManagedSBoxData();
            managedsboxdata.NetworkStandby = false;
            managedsboxdata.BasicSetting = false;
            managedsboxdata.PictureSetting = false;
            managedsboxdata.PictureOptions = false;
            managedsboxdata.AdvanceSetting = false;
            managedsboxdata.SystemSetting = false;

            // Most of the assignments below copy a value straight across, but several target names
            // differ from their sources: RowCount and ColumnCount come from ModuleRowCount and
            // ModuleColumnCount, so a rename on either side must follow these pairings.
            managedsboxdata.PathType = deviceInfoSBox.PathType;
            managedsboxdata.RedunIPAddress = deviceInfoSBox.RedunIPAddress;
            managedsboxdata.CabinetCount = deviceInfoSBox.CabinetCount;
            managedsboxdata.SetId = deviceInfoSBox.SetId;
            managedsboxdata.RowCount = deviceInfoSBox.ModuleRowCount;
            managedsboxdata.ColumnCount = deviceInfoSBox.ModuleColumnCount;
            managedsboxdata.StartRange = deviceInfoSBox.StartRange;
            managedsboxdata.EndRange = deviceInfoSBox.EndRange;
            // ModelCode, ModelType and DeviceType are cast to int, so the record holds their
            // numeric values, not the enum members.
            managedsboxdata.ModelCode = (int)deviceInfoSBox.ModelCode;
            managedsboxdata.ModelType = (int)deviceInfoSBox.ModelType;
            managedsboxdata.DeviceType = (int)deviceInfoSBox.DeviceType;
            managedsboxdata.Contrast = deviceInfoSBox.Contrast;
            managedsboxdata.Sharpness = deviceInfoSBox.Sharpness;
            managedsboxdata.Color = deviceInfoSBox.Color;
            managedsboxdata.Brightness = deviceInfoSBox.Brightness;
            managedsboxdata.Tint = deviceInfoSBox.Tint;
            // ColorTemperature is the one numeric field that is scaled: it is divided by 100, so a
            // device value of 6500 is stored as 65.
            managedsboxdata.ColorTemperature = deviceInfoSBox.ColorTemperature / 100;
            managedsboxdata.FleshTone = deviceInfoSBox.FleshTone;
            managedsboxdata.FWUpdateProtocolVersion = deviceInfoSBox.FWUpdateProtocolVersion;
            managedsboxdata.IGOrder = deviceInfoSBox.IGOrder;
            managedsboxdata.IGResolution = deviceInfoSBox.IGResolution;
            // More mismatched names: IsPowerOn takes PowerStatus and PerformAutoSetId takes
            // IsAutoSetId.
            managedsboxdata.IsPowerOn = deviceInfoSBox.PowerStatus;
            managedsboxdata.PerformAutoSetId = deviceInfoSBox.IsAutoSetId;
            managedsboxdata.VideoWall = deviceInfoSBox.VideoWall;
            managedsboxdata.ScreenMute = deviceInfoSBox.ScreenMute;
            managedsboxdata.Freeze = deviceInfoSBox.Freeze;
            managedsboxdata.ConnectionStatus = deviceInfoSBox.ConnectionStatus;
            managedsboxdata.InverseToneMapping = deviceInfoSBox.InverseToneMapping;
            managedsboxdata.DynamicPeaking = deviceInfoSBox.DynamicPeaking;
            managedsboxdata.ColorMapping = deviceInfoSBox.ColorMapping;
            managedsboxdata.LiveMode = deviceInfoSBox.LiveMode;
            managedsboxdata.LiveModeSupported = deviceInfoSBox.LiveModeSupported;
            managedsboxdata.EcoSensor = deviceInfoSBox.EcoSensor;
            managedsboxdata.EcoSensorSupported = deviceInfoSBox.EcoSensorSupported;
            managedsboxdata.OutputResolutionSupported = deviceInfoSBox.OutputResolutionSupported;
            // OutputResolution is filled from DeviceOutputResolution, not from a property of the
            // same name.
            managedsboxdata.OutputResolution = deviceInfoSBox.DeviceOutputResolution;
            managedsboxdata.OrientationSupported = deviceInfoSBox.OrientationSupported;
            managedsboxdata.PartialCabinetUpdateSupported = deviceInfoSBox.PartialCabinetUpdateSupported;  
            managedsboxdata.LEDBrightnessSettingSupported = deviceInfoSBox.LEDBrightnessSettingSupported;  
            managedsboxdata.LED3DSettingSupported = deviceInfoSBox.LED3DSettingSupported;  
            // IGIPSupported is filled from UseIGIP.
            managedsboxdata.IGIPSupported = deviceInfoSBox.UseIGIP;  
            managedsboxdata.DICOMSimulationMode = deviceInfoSBox.DICOMSimulationMode;
            managedsboxdata.DirectorMode = deviceInfoSBox.DirectorMode;
            managedsboxdata.AdaptivePictureMode = deviceInfoSBox.AdaptivePictureMode;
            managedsboxdata.PictureEnhancer = deviceInfoSBox.PictureEnhancer;
            managedsboxdata.MultiLinkHDR = deviceInfoSBox.MultiLinkHDR;
            managedsboxdata.MultiLinkHDRTotalDeviceNum = deviceInfoSBox.MultiLinkHDRTotalDeviceNum;
            managedsboxdata.MultiLinkHDRDeviceID = deviceInfoSBox.MultiLinkHDRDeviceID;
            managedsboxdata.MinimumBrightness = deviceInfoSBox.MinimumBrightness;
            // The target spells VideoPhaseOffSet with a capital S while the source uses
            // VideoPhaseOffset.
            managedsboxdata.VideoPhaseOffSet = deviceInfoSBox.VideoPhaseOffset;
            managedsboxdata.VideoPhaseOffsetSupported = deviceInfoSBox.VideoPhaseOffsetSupported;

            managedsboxdata.FrameRateMultiplicationSupported = deviceInfoSBox.FrameRateMultiplicationSupported;

            managedsboxdata.TemperatureCompensation = deviceInfoSBox.TemperatureCompensation;  
            managedsboxdata.HSMInfoProcessingPath = deviceInfoSBox.HSMInfoProcessingPath;

            // LED3DMode and LED3DLROrder are stored as integers: a value equal to true becomes 1
            // and anything else becomes 0.
            managedsboxdata.LED3DMode = (deviceInfoSBox.LED3DMode == true) ? 1 : 0;
            managedsboxdata.LED3DLROrder = (deviceInfoSBox.LED3DLROrder == true) ? 1 : 0;
            managedsboxdata.LED3DSyncDelay = deviceInfoSBox.LED3DSyncDelay;

            // The dimming group below is copied unchanged, including the location fields and the
            // brightness range and default.
            managedsboxdata.SOCRunTime = deviceInfoSBox.SOCRunTime;
            //  'Dimming' Category Settings                                 
            managedsboxdata.Ramping = deviceInfoSBox.Ramping;                                                                                       
            managedsboxdata.NotifyLightSensorError = deviceInfoSBox.NotifyLightSensorError;                                                   
            managedsboxdata.LumenMin = deviceInfoSBox.LumenMin;                                                                               
            managedsboxdata.LumenMax = deviceInfoSBox.LumenMax;                                                                               
            managedsboxdata.BrightnessOutputMin = deviceInfoSBox.BrightnessOutputMin;                                                      
            managedsboxdata.BrightnessOutputMax = deviceInfoSBox.BrightnessOutputMax;                                                       
            managedsboxdata.BrightnessOutputDefault = deviceInfoSBox.BrightnessOutputDefault;                                                 
            managedsboxdata.RampTime = deviceInfoSBox.RampTime;                                                                                       
            managedsboxdata.CurrentBrightness = deviceInfoSBox.CurrentBrightness;                                                              
            managedsboxdata.DimmingLocationCountry = deviceInfoSBox.DimmingLocationCountry;                                             
            managedsboxdata.DimmingLocationRegion = deviceInfoSBox.DimmingLocationRegion;                                                 
            managedsboxdata.DimmingLocationCity = deviceInfoSBox.DimmingLocationCity;                                                       
            managedsboxdata.DimmingLocationLatitude = deviceInfoSBox.DimmingLocationLatitude;                                            
            managedsboxdata.DimmingLocationLongitude = deviceInfoSBox.DimmingLocationLongitude;
            managedsboxdata.DimmingLocationCustom = deviceInfoSBox.DimmingLocationCustom;                                                  

            managedsboxdata.Name = deviceInfoSBox.Name;
            // The PIN is read through PINHelper rather than from DeviceInfo directly.
            managedsboxdata.PIN = deviceInfoSBox.PINHelper.PIN;
            managedsboxdata.IPAddress = deviceInfoSBox.IPAddress;
            //No ApplicationCategory available            
            managedsboxdata.MACAddress = deviceInfoSBox.MACAddress;
            managedsboxdata.ModelName = deviceInfoSBox.ModelName;
            managedsboxdata.DeviceName = deviceInfoSBox.DeviceName;
            managedsboxdata.SerialNumber = deviceInfoSBox.SerialNumber;
            managedsboxdata.FirmwareVersion = deviceInfoSBox.FirmwareVersion;
            // Each FirmwareVersionFPGA/SUBMICOM/DPRX/Valens/IGValens source lands in a target
            // whose name adds "LSB"; the pairing is one to one, so FirmwareVersionValens3 goes to
            // FirmwareVersionLSBValens3.
            managedsboxdata.FirmwareVersionLSBFPGA = deviceInfoSBox.FirmwareVersionFPGA;
            managedsboxdata.FirmwareVersionLSBFPGA2 = deviceInfoSBox.FirmwareVersionFPGA2;
            managedsboxdata.FirmwareVersionLSBFPGA3 = deviceInfoSBox.FirmwareVersionFPGA3;
            managedsboxdata.FirmwareVersionLSBSUBMICOM = deviceInfoSBox.FirmwareVersionSUBMICOM;
            managedsboxdata.FirmwareVersionLSBDPRX = deviceInfoSBox.FirmwareVersionDPRX;
            managedsboxdata.FirmwareVersionLSBValens1 = deviceInfoSBox.FirmwareVersionValens1;
            managedsboxdata.FirmwareVersionLSBValens2 = deviceInfoSBox.FirmwareVersionValens2;
            managedsboxdata.FirmwareVersionLSBValens3 = deviceInfoSBox.FirmwareVersionValens3;
            managedsboxdata.FirmwareVersionLSBValens4 = deviceInfoSBox.FirmwareVersionValens4;
            managedsboxdata.FirmwareVersionLSBIGValens1 = deviceInfoSBox.FirmwareVersionIGValens1;
            managedsboxdata.FirmwareVersionLSBIGValens2 = deviceInfoSBox.FirmwareVersionIGValens2;
            managedsboxdata.FirmwareVersionLSBIGValens3 = deviceInfoSBox.FirmwareVersionIGValens3;
            managedsboxdata.FirmwareVersionLSBIGValens4 = deviceInfoSBox.FirmwareVersionIGValens4;

            // Each lookup below scans the named UIHelpers table for the first entry whose Key
            // equals the device's value and stores that entry's Value. If no key matches,
            // FirstOrDefault returns a default KeyValuePair, so the stored Value is the default of
            // the table's value type, for example 0 for a numeric value. When several entries
            // match, the first in enumeration order wins.
            managedsboxdata.MotionLighting = UIHelpers.MotionLightingDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.MotionLighting).Value;
            managedsboxdata.InputSource = UIHelpers.InputSourceDictionaryCombined.FirstOrDefault(x => x.Key == deviceInfoSBox.InputSource).Value;
            managedsboxdata.MenuSize = UIHelpers.MenuSizeDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.MenuSize).Value;
            managedsboxdata.GammaMode = UIHelpers.GammaModeDictionaryCombined.FirstOrDefault(x => x.Key == deviceInfoSBox.GammaMode).Value;
            managedsboxdata.Gamma = UIHelpers.GammaDictionarySubOpt1.FirstOrDefault(x => x.Key == deviceInfoSBox.Gamma).Value;
            managedsboxdata.HDRToneMapping = UIHelpers.HDRToneMappingDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.HDRToneMapping).Value;
            // ShadowDetail sits among the lookups but is copied directly without any table.
            managedsboxdata.ShadowDetail = deviceInfoSBox.ShadowDetail;
            managedsboxdata.PictureMode = UIHelpers.PictureModeCombinedDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.PictureMode).Value;
            managedsboxdata.BlackTone = UIHelpers.BlackToneDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.BlackTone).Value;

            managedsboxdata.DynamicContrast = UIHelpers.DynamicContrastDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.DynamicContrast).Value;
            managedsboxdata.RGBOnlyMode = UIHelpers.RGBOnlyModeDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.RGBOnlyMode).Value;
            managedsboxdata.ColorSpace = UIHelpers.ColorSpaceCombineDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.ColorSpace).Value;
            managedsboxdata.ExpertPattern = UIHelpers.ExpertPatternDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.ExpertPattern).Value;
            managedsboxdata.ColorTone = UIHelpers.ColorTonePicModeTextDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.ColorTone).Value;

            managedsboxdata.MPEGNoiseFilter = UIHelpers.MPEGNoiseFilterDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.MPEGNoiseFilter).Value;
            managedsboxdata.HDMIBlackLevel = UIHelpers.HDMIBlackLevelDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.HDMIBlackLevel).Value;
            managedsboxdata.FilmMode = UIHelpers.FilmModeDictionaryCombined.FirstOrDefault(x => x.Key == deviceInfoSBox.FilmMode).Value;
            managedsboxdata.AutoMotionPlus = UIHelpers.AutoMotionPlusDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.AutoMotionPlus).Value;
            // BlurReduction and JudderReduction both go through BlurJudderReductionDictionary, so
            // a change to that table affects both fields.
            managedsboxdata.BlurReduction = UIHelpers.BlurJudderReductionDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.BlurReduction).Value;
            managedsboxdata.JudderReduction = UIHelpers.BlurJudderReductionDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.JudderReduction).Value;
            managedsboxdata.PIPSource = UIHelpers.PIPSourceDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.PIPSource).Value;
            managedsboxdata.PIPSize = UIHelpers.PIPSizeDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.PIPSize).Value;
            managedsboxdata.PIPPosition = UIHelpers.PIPPositionDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.PIPPosition).Value;
            managedsboxdata.PIPSoundSelect = UIHelpers.PIPSoundSelectDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.PIPSoundSelect).Value;

            managedsboxdata.StandbyControl = UIHelpers.StandbyControlDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.StandbyControl).Value;
            //'Generic Advance setting"                                                                      
            managedsboxdata.EnergySaving = UIHelpers.EnergySavingDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.EnergySaving).Value;
            managedsboxdata.AutoPowerOff = UIHelpers.AutoPowerOffCombinedDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.AutoPowerOff).Value;
            managedsboxdata.DigitalNRControl = UIHelpers.DigitalNRControlDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.DigitalNRControl).Value;
            // PIP and AutoPowerOn turn their mapped value into a bool: 0 gives false and any other
            // value gives true. A key missing from the table yields the default 0, so it is stored
            // as false.
            managedsboxdata.PIP = UIHelpers.PIPDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.PIP).Value == 0 ? false : true;
            managedsboxdata.AutoPowerOn = UIHelpers.AutoPowerOnDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.AutoPowerOn).Value == 0 ? false : true;
            managedsboxdata.DRE = UIHelpers.DREDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.DRE).Value;
            managedsboxdata.PlayViaMode = UIHelpers.PlayViaModeDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.PlayViaMode).Value;
            managedsboxdata.GenLock = UIHelpers.GenLockDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.GenLock).Value;
            managedsboxdata.FrameRateMultiplication = UIHelpers.FrameRateMultiplicationDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.FrameRateMultiplication).Value;
            managedsboxdata.DimmingMode = UIHelpers.DimmingOptionsDictionary.FirstOrDefault(x => x.Key == deviceInfoSBox.DimmingMode).Value;
            // Unlike the other lookups, OverlapMode matches on the entry's Value instead of its
            // Key. When a match exists, the stored value equals deviceInfoSBox.OverlapMode itself;
            // when none does, the default Value is stored.
            managedsboxdata.OverlapMode = UIHelpers.OverlapMode.FirstOrDefault(x => x.Value == deviceInfoSBox.OverlapMode).Value;
            managedsboxdata.PentileEdgeEnhancement = UIHelpers.PentileEdgeEnhancement.FirstOrDefault(x => x.Key == deviceInfoSBox.PentileEdgeEnhancement).Value;

            // The main record is written first and the linked record sets follow, each keyed by
            // the same IPAddress that was copied into managedsboxdata above.
            lwg.AddSBoxDataDB(managedsboxdata);
            AddSourceSignalInformationDataDB(deviceInfoSBox);
            AddConnectedSourceListDB(deviceInfoSBox);
            AddSupportedSourceListDB(deviceInfoSBox);
            // IPAddress and Name are taken from managedsboxdata, which holds the values just
            // copied from deviceInfoSBox, and the device's ZoneId is passed along with the whole
            // DeviceInfo.
            AddDisplayHealthStatusDB(managedsboxdata.IPAddress, "", managedsboxdata.Name, deviceInfoSBox, deviceInfoSBox.ZoneId);
        }

        /// <summary>
        /// Writes the device's source signal information as one record keyed by its IP address;
        /// AddSboxDataDB calls it, and it can also be called on its own.
        /// </summary>
        public void AddSourceSignalInformationDataDB(DeviceInfo deviceInfoSBox)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper lwg = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // A new ManagedSourceSignalInformation object is filled rather than reusing the
            // device's own object, so only the 13 fields assigned below reach the wrapper.
            ManagedSourceSignalInformation sourceSignalInformationData = new ManagedSourceSignalInformation();

            // The IP address becomes the key for this record, matching the key used by the other
            // record sets for the same device.
            string ipAddr = deviceInfoSBox.IPAddress;
            // The 13 fields are copied one for one with matching names: scan type, both sync
            // polarities, color format, both resolutions, sync lock, both totals, both frequencies
            // and both start positions.
            sourceSignalInformationData.m_nSIScanType = deviceInfoSBox.SourceSignalInformationData.m_nSIScanType;
            sourceSignalInformationData.m_nSIHSyncPolarity = deviceInfoSBox.SourceSignalInformationData.m_nSIHSyncPolarity;
            sourceSignalInformationData.m_nSIVSyncPolarity = deviceInfoSBox.SourceSignalInformationData.m_nSIVSyncPolarity;
            sourceSignalInformationData.m_nSIColorFormat = deviceInfoSBox.SourceSignalInformationData.m_nSIColorFormat;
            sourceSignalInformationData.m_nSIHResolution = deviceInfoSBox.SourceSignalInformationData.m_nSIHResolution;
            sourceSignalInformationData.m_nSIVResolution = deviceInfoSBox.SourceSignalInformationData.m_nSIVResolution;
            sourceSignalInformationData.m_nSISyncLock = deviceInfoSBox.SourceSignalInformationData.m_nSISyncLock;
            sourceSignalInformationData.m_nSIHTotal = deviceInfoSBox.SourceSignalInformationData.m_nSIHTotal;
            sourceSignalInformationData.m_nSIVTotal = deviceInfoSBox.SourceSignalInformationData.m_nSIVTotal;
            sourceSignalInformationData.m_nSIHFrequency = deviceInfoSBox.SourceSignalInformationData.m_nSIHFrequency;
            sourceSignalInformationData.m_nSIVFrequency = deviceInfoSBox.SourceSignalInformationData.m_nSIVFrequency;
            sourceSignalInformationData.m_nSIHStart = deviceInfoSBox.SourceSignalInformationData.m_nSIHStart;
            sourceSignalInformationData.m_nSIVStart = deviceInfoSBox.SourceSignalInformationData.m_nSIVStart;
            // One call stores the whole record under ipAddr.
            lwg.AddSourceSignalInformationDataDB(ipAddr, sourceSignalInformationData);
        }

        /// <summary>
        /// Stores each entry of the device's ConnectedSourceList as its own row under the device's
        /// IP address.
        /// </summary>
        public void AddConnectedSourceListDB(DeviceInfo deviceInfoSBox)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper lwg = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            string ipAddr = deviceInfoSBox.IPAddress;

            // An empty list makes no wrapper calls, so the device then has no connected-source
            // rows from this method.
            if (deviceInfoSBox.ConnectedSourceList.Count > 0)
            {
                foreach (int val in deviceInfoSBox.ConnectedSourceList)
                {
                    // The wrapper is called once per entry in list order, and duplicate values are
                    // each passed on; for a list of 3 entries there are 3 calls, all with the same
                    // ipAddr.
                    lwg.AddConnectedSourceListDataDB(ipAddr, val);
                }
            }
        }

        /// <summary>
        /// Stores each entry of the device's SupportedSourceList as its own row under the device's
        /// IP address, the same way AddConnectedSourceListDB handles the connected list.
        /// </summary>
        public void AddSupportedSourceListDB(DeviceInfo deviceInfoSBox)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper lwg = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            string ipAddr = deviceInfoSBox.IPAddress;

            // No calls are made for an empty list; a null list throws here before any row is
            // written.
            if (deviceInfoSBox.SupportedSourceList.Count > 0)
            {
                foreach (int val in deviceInfoSBox.SupportedSourceList)
                {
                    // One call per list entry, in list order, each carrying the shared ipAddr key
                    // and that entry's integer value.
                    lwg.AddSupportedSourceListDataDB(ipAddr, val);
                }
            }
        }        
        #endregion
    }
}
