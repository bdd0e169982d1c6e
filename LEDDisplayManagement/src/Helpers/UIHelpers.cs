/*
 * Holds static lookup tables that turn the labels shown in the UI's drop-downs into the integer
 * codes the program uses for those settings. It also holds reverse tables that turn codes into
 * text: pitch, resolution, physical size, aspect ratio, modules and status flags. Most settings
 * follow one shape: a Default* label, a dictionary keyed by label with codes as values, and an
 * *Options list rebuilt from that dictionary's keys on every read. Many labels come from
 * LanguageHelper.GetString. ReInitCombosDictionary therefore reassigns the defaults, rebuilds
 * every settable table from its Init* method, has the main window's views reload their combo
 * sources, and then refreshes the information view.
 */
using LEDWorkflowCLIWrapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// Every member is static, so the class holds no per-instance state. Static field initializers
    /// run in the order they appear, so each default field must stay above any dictionary
    /// initializer that uses it as a key. If a default moved below, it would still be null when the
    /// dictionary was built, and Dictionary.Add throws on a null key, which fails initialization of
    /// the whole type.
    /// </summary>
    class UIHelpers
    {
        /// <summary>
        /// A const, so fpgaScanOrderDictionary's initializer can read it through
        /// DefaultFPGAScanOrder whatever the field order is. ReInitCombosDictionary never changes
        /// it.
        /// </summary>
        private const string defaultFPGAScanOrder = "Sequential";
        public const int PIXEL_RGB_RELEOAD = 1;
        public const int OVER_VOLTAGE_COUNT = 2;
        /// <summary>
        /// A const default for the play-via table. Because it is a compile-time constant, it
        /// already holds its value when playViaModeDictionary is initialized, even though that
        /// field sits above the DefaultPlayViaMode property.
        /// </summary>
        private const string defaultPlayViaMode = "MagicInfo";

        /// <summary>
        /// Rebuilds the GetString-based tables that have setters so their keys match what
        /// LanguageHelper returns now, then pushes the new lists to the open views. Each default is
        /// reassigned before the Init call that uses it as a key, because Init methods read the
        /// Default* properties when they run. Swapping any such pair would key the new table with
        /// the old label, and looking up the new default would then fail. Readonly tables are not
        /// rebuilt here and keep the labels GetString returned at type initialization. Examples are
        /// dynamic contrast, expert pattern, PIP, DST time offset, on/off, gen-lock and dimming.
        /// </summary>
        public static void ReInitCombosDictionary()
        {
            // Comes first because every InputSource Init below, Orsay through Combined, keys its
            // code-37 entry with DefaultInputSource.
            DefaultInputSource = LanguageHelper.GetString("Internal/USB");
            InputSourceDictionaryOrsay = InitInputSourceDictionaryOrsay();
            InputSourceDictionaryTizen = InitInputSourceDictionaryTizen();
            InputSourceDictionaryTizen60 = InitInputSourceDictionaryTizen60();
            InputSourceDictionaryTizen65 = InitInputSourceDictionaryTizen65();
            InputSourceDictionaryMMFA = InitInputSourceDictionaryMMFA();
            InputSourceDictionaryCombined = InitInputSourceDictionaryCombined();
            DefaultMenuSize = LanguageHelper.GetString("Medium");
            MenuSizeDictionary = InitMenuSizeDictionary();
            // Must come before the Orsay, Tizen24 and Combined picture-mode tables are rebuilt,
            // since all three use this string as the key for code 32.
            DefaultPictureMode = LanguageHelper.GetString("Stanadard") + " - " + LanguageHelper.GetString("Movie");
            DefaultPictureModeT40 = LanguageHelper.GetString("Calibration");
            PictureModeOrsayDictionary = InitPictureModeOrsayDictionary();
            PictureModeTizen24Dictionary = InitPictureModeTizen24Dictionary();
            PictureModeTizen40Dictionary = InitPictureModeTizen40Dictionary();
            PictureModeMMFADictionary = InitPictureModeMMFADictionary();
            PictureModeCombinedDictionary = InitPictureModeCombinedDictionary();
            DefaultColorToneForPicModeText = LanguageHelper.GetString("Standard");
            ColorTonePicModeTextDictionary = InitColorToneTextDictionary();
            DefaultColorToneForPicModeVideo = LanguageHelper.GetString("Standard");
            ColorTonePicModeVideoDictionary = InitColorToneVideoDictionary();
            DefaultMPEGNoiseFilter = LanguageHelper.GetString("Off");
            MPEGNoiseFilterDictionary = InitMPEGNoiseFilterDictionary();
            DefaultHDMIBlackLevel = LanguageHelper.GetString("Auto");
            HDMIBlackLevelDictionary = InitHDMIBlackLevelDictionary();
            DefaultFilmMode = LanguageHelper.GetString("Off");
            FilmModeDictionary = InitFilmModeDictionary();
            FilmModeDictionaryT60 = InitFilmModeDictionaryT60();
            FilmModeDictionaryCombined = InitFilmModeDictionaryCombined();
            DefaultDigitalNRControl = LanguageHelper.GetString("Auto");
            DigitalNRControlDictionary = InitDigitalNRControlDictionary();
            DigitalNRControlT40Dictionary = InitDigitalNRControlT40Dictionary();
            DefaultNoiseReductionControl = LanguageHelper.GetString("Auto");
            NoiseReductionDictionary = InitNoiseReductionDictionary();
            DefaultBlackTone = LanguageHelper.GetString("Off");
            BlackToneDictionary = InitBlackToneDictionary();
            DefaultRGBOnlyMode = LanguageHelper.GetString("Off");
            RGBOnlyModeDictionary = InitRGBOnlyModeDictionary();
            DefaultAutoPowerOn = LanguageHelper.GetString("Disable");
            AutoPowerOnDictionary = InitAutoPowerOnDictionary();
            DefaultAutoPowerOff = LanguageHelper.GetString("None");
            AutoPowerOffDictionary = InitAutoPowerOffDictionary();
            AutoPowerOffTizen40Dictionary = InitAutoPowerOffTizen40Dictionary();
            AutoPowerOffCombinedDictionary = InitAutoPowerOffCombinedDictionary();
            DefaultStandbyControl = LanguageHelper.GetString("Force Power Off");
            StandbyControlDictionary = InitStandbyControlDictionary();
            DefaultNetworkStandby = LanguageHelper.GetString("Off");
            NetworkStandbyDictionary = InitNetworkStandbyDictionary();
            DefaultGamut = LanguageHelper.GetString("Standard");
            GamutDictionary = InitGamutDictionary();
            DefaultScanningRate = LanguageHelper.GetString("High");
            ScanningRateDictionary = InitScanningRateDictionary();
            DefaultDitherPattern = LanguageHelper.GetString("Off");
            DitherPatternDictionary = InitDitherPatternDictionary();
            DefaultLEDPictureSize = LanguageHelper.GetString("Follow Screen Size");
            LEDPictureSizeDictionary = InitLEDPictureSizeDictionary();
            DefaultColorSpace = LanguageHelper.GetString("Native");
            ColorSpaceDictionary = InitColorSpaceDictionary();
            ColorSpaceT40Dictionary = InitColorSpaceT40Dictionary();
            ColorSpaceT60Dictionary = InitColorSpaceT60Dictionary();
            ColorSpaceCombineDictionary = InitColorSpaceCombineDictionary();
            DefaultColorSpaceColor = LanguageHelper.GetString("Low");
            ColorSpaceColorDictionary = InitColorSpaceColorDictionary();
            DefaultHdmiUHDColor = LanguageHelper.GetString("Standard");
            HdmiUHDColorDictionary = InitHdmiUHDColorDictionary();
            DefaultDST = LanguageHelper.GetString("Setup on Main Menu");
            DSTDictionaryTuner = InitDSTDictionaryTuner();
            DSTDictionaryTunerLess = InitDSTDictionaryTunerLess();
            DefaultDSTMonth = LanguageHelper.GetString("January");
            DSTMonthDictionary = InitDSTMonthDictionary();
            DefaultDSTMonthDay = LanguageHelper.GetString("1st Sun");
            DSTMonthDayDictionary = InitDSTMonthDayDictionary();
            DefaultDSTWeekName = LanguageHelper.GetString("SUN");
            DSTWeekNameDictionary = InitDSTWeekNameDictionary();
            DefaultOnOffRepeatOption = LanguageHelper.GetString("Manual");
            OnOffTimerRepeatOptionDictionary = InitOnOffTimerRepeatOptionDictionary();
            DefaultOnOffTimerSource = LanguageHelper.GetString("Internal/USB");
            OnOffTimerSourceDictionaryOrsay = InitOnOffTimerSourceDictionaryOrsay();
            OnOffTimerSourceDictionaryTizen = InitOnOffTimerSourceDictionaryTizen();
            OnOffTimerSourceDictionaryCombined = InitOnOffTimerSourceDictionaryCombined();
            OnOffTimerSourceDictionaryTizen60 = InitOnOffTimerSourceDictionaryTizen60();
            OnOffTimerSourceDictionaryTizen65 = InitOnOffTimerSourceDictionaryTizen65();
            DefaultAMPMName = LanguageHelper.GetString("AM");
            AMPMDictionary = InitAMPMDictionary();
            DefaultSSL = LanguageHelper.GetString("On");
            SSLDictionary = InitSSLDictionary();
            DefaultModelType = LanguageHelper.GetString("With Cabinet IP (UHD)");
            ModelTypeDictionary = InitModelTypeDictionary();
            DefaultOutputResolution = LanguageHelper.GetString("Auto");
            OutputResolutionDictionary = InitOutputResolutionDictionary();
            DefaultOutputResolutionTizen60 = LanguageHelper.GetString("Selected Panel");
            OutputResolutionDictionaryTizen60 = InitOutputResolutionDictionaryTizen60();
            OutputResolutionDictionaryCombined = InitOutputResolutionDictionaryCombined();
            // Writes the private field directly because DefaultScreenOffScheduling has only a
            // getter. It still has to run before InitScreenOffSchedulingDictionary, which uses
            // that value as the code-0 key.
            defaultScreenOffScheduling = LanguageHelper.GetString("Disable");
            ScreenOffSchedulingDictionary = InitScreenOffSchedulingDictionary();

            // Dispatcher.Invoke runs the delegate on the UI thread and blocks until it finishes.
            // The view updates therefore happen on the thread that owns the controls, even if this
            // method is called from elsewhere, and they are complete before the information view
            // is refreshed below.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Requires the WPF application to have a main window of type MainWindow; the cast
                // throws InvalidCastException for any other window type.
                MainWindow mainWin= (MainWindow)System.Windows.Application.Current.MainWindow;
                // The *Options properties hand out a new list on each read, so a combo that
                // already holds a list keeps the old labels until it reads the property again.
                // UpdateCombosItemsSource is called on the device tab's information view and on
                // the new-connection tab for that reason.
                mainWin.deviceTab.informationView.UpdateCombosItemsSource();
                mainWin.newConnectionTab.UpdateCombosItemsSource();
            });

            // Runs only after the dispatcher call has returned, so the refresh sees the rebuilt
            // tables and the reloaded combo sources.
            ViewModel.ApplicationVM.Instance.RefreshInformationView();
        }

        /// <summary>
        /// Computed at type initialization, and recomputed only by ReInitCombosDictionary. This
        /// field must stay above every input-source dictionary field that reads DefaultInputSource
        /// during its own initialization.
        /// </summary>
        private static string defaultInputSource = LanguageHelper.GetString("Internal/USB");
        public static string DefaultInputSource { get => defaultInputSource; set => defaultInputSource = value; }

        /// <summary>
        /// Builds a new List from the current dictionary's keys on each read. It therefore follows
        /// a dictionary replaced through the setter, but callers that keep the returned list do not
        /// see later changes. Every List-returning *Options property below works the same way.
        /// </summary>
        public static List<string> InputSourceOptionsOrsay => InputSourceDictionaryOrsay.Keys.ToList();
        /// <summary>
        /// The setter lets ReInitCombosDictionary swap in a rebuilt table. Any code that kept a
        /// reference to the previous dictionary still sees the previous labels.
        /// </summary>
        private static Dictionary<string, int> inputSourceDictionaryOrsay = InitInputSourceDictionaryOrsay();
        public static Dictionary<string, int> InputSourceDictionaryOrsay { get => inputSourceDictionaryOrsay; set => inputSourceDictionaryOrsay = value; }
        /// <summary>
        /// Orsay input sources: DVI 24, HDMI 33, DefaultInputSource 37, DTV 96. Lookups use the
        /// dictionary's default ordinal string comparison, so a selected label must match the
        /// GetString result exactly. For example, the default label gives 37.
        /// </summary>
        public static Dictionary<string, int> InitInputSourceDictionaryOrsay()
        {
            var dict =  new Dictionary<string, int>
            {
                { LanguageHelper.GetString("DVI"), 24 },
                { LanguageHelper.GetString("HDMI"), 33 },
                { DefaultInputSource, 37 },
                { LanguageHelper.GetString("DTV"), 96 },
            }; ;
            return dict;
        }

        public static List<string> InputSourceOptionsTizen => InputSourceDictionaryTizen.Keys.ToList();
        private static Dictionary<string, int> inputSourceDictionaryTizen = InitInputSourceDictionaryTizen();
        public static Dictionary<string, int> InputSourceDictionaryTizen { get => inputSourceDictionaryTizen; set => inputSourceDictionaryTizen = value; }

        /// <summary>
        /// Tizen set. HDMI1 is a literal key with code 33, where the Orsay table has the GetString
        /// HDMI label for the same code. HDMI2 35 and Media 101 are added, and DVI is absent.
        /// </summary>
        public static Dictionary<string, int> InitInputSourceDictionaryTizen()
        {
            var dict = new Dictionary<string, int>
            {
                { "HDMI1", 33 },
                { LanguageHelper.GetString("HDMI2"), 35 },
                { DefaultInputSource, 37 },
                { LanguageHelper.GetString("DTV"), 96 },
                { LanguageHelper.GetString("Media"), 101 },
            }; ;
            return dict;
        }

        public static List<string> InputSourceOptionsTizen60 => InputSourceDictionaryTizen60.Keys.ToList();

        private static Dictionary<string, int> inputSourceDictionaryTizen60 = InitInputSourceDictionaryTizen60();
        public static Dictionary<string, int> InputSourceDictionaryTizen60 { get => inputSourceDictionaryTizen60; set => inputSourceDictionaryTizen60 = value; }

        /// <summary>
        /// Extends the Tizen table with HDMI3 49, HDMI4 51 and Multi View 104. The default entry is
        /// added after HDMI4, so insertion order and code order differ: 37 comes after 51.
        /// </summary>
        public static Dictionary<string, int> InitInputSourceDictionaryTizen60()
        {
            var dict = new Dictionary<string, int>
            {
                { "HDMI1", 33 },
                { LanguageHelper.GetString("HDMI2"), 35 },
                { "HDMI3", 49 },
                { "HDMI4", 51 },
                { DefaultInputSource, 37 },
                { LanguageHelper.GetString("DTV"), 96 },
                { LanguageHelper.GetString("Media"), 101 },
                { "Multi View", 104 },
            }; ;
            return dict;
        }

        public static List<string> InputSourceOptionsTizen65 => InputSourceDictionaryTizen65.Keys.ToList();

        private static Dictionary<string, int> inputSourceDictionaryTizen65 = InitInputSourceDictionaryTizen65();
        public static Dictionary<string, int> InputSourceDictionaryTizen65 { get => inputSourceDictionaryTizen65; set => inputSourceDictionaryTizen65 = value; }

        /// <summary>
        /// Like the Tizen60 table, but with no HDMI4 and no Multi View; SMARTVIEW+ 105 is added
        /// instead.
        /// </summary>
        public static Dictionary<string, int> InitInputSourceDictionaryTizen65()
        {
            var dict = new Dictionary<string, int>
            {
                { "HDMI1", 33 },
                { LanguageHelper.GetString("HDMI2"), 35 },
                { "HDMI3", 49 },
                { DefaultInputSource, 37 },
                { LanguageHelper.GetString("DTV"), 96 },
                { LanguageHelper.GetString("Media"), 101 },
                { "SMARTVIEW+", 105 },
            }; ;
            return dict;
        }

        public static List<string> InputSourceOptionsMMFA => InputSourceDictionaryMMFA.Keys.ToList();

        private static Dictionary<string, int> inputSourceDictionaryMMFA = InitInputSourceDictionaryMMFA();
        public static Dictionary<string, int> InputSourceDictionaryMMFA { get => inputSourceDictionaryMMFA; set => inputSourceDictionaryMMFA = value; }

        /// <summary>
        /// Unlike the other input-source tables, this one has no DefaultInputSource entry. Code 37
        /// cannot come out of it, and looking up the default label here finds nothing.
        /// </summary>
        public static Dictionary<string, int> InitInputSourceDictionaryMMFA()
        {
            var dict = new Dictionary<string, int>
            {
                { "HDMI1", 33 },
                { LanguageHelper.GetString("HDMI2"), 35 },
                { "HDMI3", 49 },
                { "HDMI4", 51 },
                { LanguageHelper.GetString("DTV"), 96 },
                { LanguageHelper.GetString("Media"), 101 }
            }; ;
            return dict;
        }


        private static Dictionary<string, int> inputSourceDictionaryCombined = InitInputSourceDictionaryCombined();
        public static Dictionary<string, int> InputSourceDictionaryCombined { get => inputSourceDictionaryCombined; set => inputSourceDictionaryCombined = value; }

        /// <summary>
        /// Union of the per-platform input tables, plus SDI 53, which none of them has. Two labels
        /// map to 33, the literal HDMI1 and the GetString HDMI label, so turning 33 back into a
        /// label is not unique. All keys must differ once GetString has run, because the collection
        /// initializer calls Add, which throws ArgumentException on a duplicate key.
        /// </summary>
        public static Dictionary<string, int> InitInputSourceDictionaryCombined()
        {
            var dict= new Dictionary<string, int>
            {
                { LanguageHelper.GetString("DVI"), 24 },
                { "HDMI1", 33 },
                { LanguageHelper.GetString("HDMI"), 33 },
                { LanguageHelper.GetString("HDMI2"), 35 },
                { "HDMI3", 49 },
                { "HDMI4", 51 },
                { DefaultInputSource, 37 },
                { "SDI", 53 },
                { LanguageHelper.GetString("DTV"), 96 },
                { LanguageHelper.GetString("Media"), 101 },
                { "Multi View", 104 },
                { "SMARTVIEW+", 105 },
            };
            return dict;
        }

        /// <summary>
        /// Medium, the code-0 key of the menu-size table; reassigned by ReInitCombosDictionary
        /// before that table is rebuilt.
        /// </summary>
        private static string defaultMenuSize = LanguageHelper.GetString("Medium");
        public static string DefaultMenuSize { get => defaultMenuSize; set => defaultMenuSize = value; }
        public static List<string> MenuSizeOptions => MenuSizeDictionary.Keys.ToList();

        /// <summary>
        /// Menu sizes: Medium 0, Large 1, Small 2. The codes do not follow size order, so a code
        /// cannot be inferred from where a label sits between small and large.
        /// </summary>
        public static Dictionary<string, int> InitMenuSizeDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultMenuSize, 0 },
                { LanguageHelper.GetString("Large"), 1 },
                { LanguageHelper.GetString("Small"), 2 },
            };
            return dict;
        }
        private static Dictionary<string, int> menuSizeDictionary = InitMenuSizeDictionary();
        public static Dictionary<string, int> MenuSizeDictionary { get => menuSizeDictionary; set => menuSizeDictionary = value; }

        private static string defaultHdmiUHDColor = LanguageHelper.GetString("Standard");
        public static string DefaultHdmiUHDColor { get => defaultHdmiUHDColor; set => defaultHdmiUHDColor = value; }
      
        public static List<string> HdmiUHDColorOptions => HdmiUHDColorDictionary.Keys.ToList();

        /// <summary>
        /// Two entries: DefaultHdmiUHDColor 0 and Optimize 1.
        /// </summary>
        public static Dictionary<string, int> InitHdmiUHDColorDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultHdmiUHDColor, 0 },
                { LanguageHelper.GetString("Optimize"), 1 }
               
            };
            return dict;
        }
        private static Dictionary<string, int> hdmiUHDColorDictionary = InitHdmiUHDColorDictionary();
        public static Dictionary<string, int> HdmiUHDColorDictionary { get => hdmiUHDColorDictionary; set => hdmiUHDColorDictionary = value; }

        /// <summary>
        /// The cabinet input-source labels are literal strings, so they do not depend on
        /// LanguageHelper, and ReInitCombosDictionary leaves them alone. All three are exposed
        /// through getter-only properties.
        /// </summary>
        private static string defaultCabinetInputSource = "DP";
        private static string cabinetInputSourceHDBTToAll = "All to HDBT";
        private static string cabinetInputSourceDPToAll = "All to DP";
        public static string CabinetInputSourceHDBTToAll { get=> cabinetInputSourceHDBTToAll; }
        public static string CabinetInputSourceDPToAll { get => cabinetInputSourceDPToAll; }
        public static string DefaultCabinetInputSource { get => defaultCabinetInputSource;}

        public static List<string> CabinetInputSourceOptions => CabinetInputSourceDictionary.Keys.ToList();
        /// <summary>
        /// Readonly and built once. Codes: All to HDBT 153, HDBT 85, All to DP 152, DP 37. Its
        /// initializer reads the three properties above, and their backing fields are declared
        /// earlier, so they are set by the time this runs.
        /// </summary>
        private static readonly Dictionary<string, int> cabinetInputSourceDictionary = new Dictionary<string, int>
        {
            {  CabinetInputSourceHDBTToAll, 153},
            {  "HDBT", 85},
            {  CabinetInputSourceDPToAll, 152},
            { DefaultCabinetInputSource, 37 },
        };
        public static Dictionary<string, int> CabinetInputSourceDictionary { get => cabinetInputSourceDictionary; }

        private static string defaultBlackTone = LanguageHelper.GetString("Off");
        public static string DefaultBlackTone { get => defaultBlackTone; set => defaultBlackTone = value; }
        public static List<string> BlackToneOptions => BlackToneDictionary.Keys.ToList();
        
        /// <summary>
        /// Black tone: Off 0, Low 1, Medium 2, High 3. The default Off is refreshed together with
        /// this table in ReInitCombosDictionary.
        /// </summary>
        public static Dictionary<string, int> InitBlackToneDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultBlackTone, 0 },
                { LanguageHelper.GetString("Low"), 1 },
                { LanguageHelper.GetString("Medium"), 2 },
                { LanguageHelper.GetString("High"), 3 },
            };
            return dict;
        }
        private static Dictionary<string, int> blackToneDictionary = InitBlackToneDictionary();
        public static Dictionary<string, int> BlackToneDictionary { get => blackToneDictionary; set => blackToneDictionary = value; }


        /// <summary>
        /// Gamma labels are the signed level written as text, with "0" as the default. Both gamma
        /// tables use this field as their code-0 key.
        /// </summary>
        private static string defaultGamma = "0";
        public static string DefaultGamma => defaultGamma;

        /// <summary>
        /// Covers levels -5 to 5. Labels 0 to 5 map to the same number, but negative labels do not:
        /// -n is stored as 16 + n, so "-1" gives 17 and "-5" gives 21. Parsing the label as an
        /// integer yields the right code only for 0 to 5.
        /// </summary>
        private static readonly Dictionary<string, int> gammaDictionarySubOpt1 = new Dictionary<string, int>
        {
            { "5", 5 },
            { "4", 4 },
            { "3", 3 },
            { "2", 2 },
            { "1", 1 },
            { DefaultGamma, 0 },
            { "-1", 17 },
            { "-2", 18 },
            { "-3", 19 },
            { "-4", 20 },
            { "-5", 21 }
        };

        public static List<string> GammaOptionsSubOpt1 => GammaDictionarySubOpt1.Keys.ToList();
        public static Dictionary<string, int> GammaDictionarySubOpt1 => gammaDictionarySubOpt1;

        /// <summary>
        /// A narrower range, -3 to 3, using the same encoding as the wider table, so "-3" still
        /// gives 19, not -3.
        /// </summary>
        private static readonly Dictionary<string, int> gammaDictionarySubOpt2 = new Dictionary<string, int>
        {
            { "3", 3 },
            { "2", 2 },
            { "1", 1 },
            { DefaultGamma, 0 },
            { "-1", 17 },
            { "-2", 18 },
            { "-3", 19 }
        };

        public static List<string> GammaOptionsSubOpt2 => GammaDictionarySubOpt2.Keys.ToList();
        public static Dictionary<string, int> GammaDictionarySubOpt2 => gammaDictionarySubOpt2;

        /// <summary>
        /// BT.1886 (code 2) is the default. The gamma-mode tables use literal keys, so they are not
        /// rebuilt when the language changes.
        /// </summary>
        private static string defaultGammaMode = "BT.1886";
        public static string DefaultGammaMode => defaultGammaMode;

        /// <summary>
        /// Codes are 0, 1, 2, 4 and 10; 3 and 5 through 9 do not occur. A code therefore cannot be
        /// taken from an item's position in GammaModeOptions; for example, the fourth item, 2.2,
        /// has code 4, not 3.
        /// </summary>
        private static readonly Dictionary<string, int> gammaModeDictionary = new Dictionary<string, int>
        {
            { "HLG", 0 },
            { "ST.2084", 1 },
            { "BT.1886", 2 },
            {"2.2", 4 },
            { "DICOM", 10 }
        };
        public static List<string> GammaModeOptions => GammaModeDictionary.Keys.ToList();
        public static Dictionary<string, int> GammaModeDictionary => gammaModeDictionary;

        /// <summary>
        /// Same five entries and codes as gammaModeDictionary, kept as a separate instance with its
        /// own Options list.
        /// </summary>
        private static readonly Dictionary<string, int> gammaModeDictionaryT65 = new Dictionary<string, int>
        {
            { "HLG", 0 },
            { "ST.2084", 1 },
            { "BT.1886", 2 },
            { "2.2", 4 },
            { "DICOM", 10 }
        };

        public static List<string> GammaModeOptionsT65 => GammaModeDictionaryT65.Keys.ToList();
        public static Dictionary<string, int> GammaModeDictionaryT65 => gammaModeDictionaryT65;

        /// <summary>
        /// A third copy of the same five entries, exposed only as a dictionary with no Options
        /// list.
        /// </summary>
        private static readonly Dictionary<string, int> gammaModeDictionaryCombined = new Dictionary<string, int>
        {
            { "HLG", 0 },
            { "ST.2084", 1 },
            { "BT.1886", 2 },
            { "2.2", 4 },
            { "DICOM", 10 }
        };
        public static Dictionary<string, int> GammaModeDictionaryCombined => gammaModeDictionaryCombined;


        /// <summary>
        /// Joins two GetString results with " - ". The resulting string is the key for code 32 in
        /// the Orsay, Tizen24 and Combined picture-mode tables.
        /// </summary>
        private static string defaultPictureMode = LanguageHelper.GetString("Stanadard") + " - " + LanguageHelper.GetString("Movie");
        public static string DefaultPictureMode { get => defaultPictureMode; set => defaultPictureMode = value; }

        public static List<string> PictureModeOrsayOptions => PictureModeOrsayDictionary.Keys.ToList();

        private static Dictionary<string, int> pictureModeOrsayDictionary = InitPictureModeOrsayDictionary();
        public static Dictionary<string, int> PictureModeOrsayDictionary { get => pictureModeOrsayDictionary; set => pictureModeOrsayDictionary = value; }

        /// <summary>
        /// Codes 32 to 39 pair a first label with either Movie or Standard. Each first label takes
        /// two consecutive codes, Movie on the even one and Standard on the odd one. For example,
        /// Bright - Movie is 34 and Bright - Standard is 35.
        /// </summary>
        public static Dictionary<string, int> InitPictureModeOrsayDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultPictureMode, 32 },
                { LanguageHelper.GetString("Stanadard") + " - " + LanguageHelper.GetString("Standard"), 33 },
                { LanguageHelper.GetString("Bright") + " - " + LanguageHelper.GetString("Movie"), 34 },
                { LanguageHelper.GetString("Bright") + " - " + LanguageHelper.GetString("Standard"), 35 },
                { LanguageHelper.GetString("Dynamic") + " - " + LanguageHelper.GetString("Movie"), 36 },
                { LanguageHelper.GetString("Dynamic") + " - " + LanguageHelper.GetString("Standard"), 37 },
                { LanguageHelper.GetString("Customize") + " - " + LanguageHelper.GetString("Movie"), 38 },
                { LanguageHelper.GetString("Customize") + " - " + LanguageHelper.GetString("Standard"), 39 }
            };
            return dict;
        }

        public static List<string> PictureModeTizen24Options => PictureModeTizen24Dictionary.Keys.ToList();

        private static Dictionary<string, int> pictureModeTizen24Dictionary = InitPictureModeTizen24Dictionary();
        public static Dictionary<string, int> PictureModeTizen24Dictionary { get => pictureModeTizen24Dictionary; set => pictureModeTizen24Dictionary = value; }

        /// <summary>
        /// The Orsay entries plus Calibration 22, which is added last even though its code is the
        /// lowest.
        /// </summary>
        public static Dictionary<string, int> InitPictureModeTizen24Dictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultPictureMode, 32 },
                { LanguageHelper.GetString("Stanadard") + " - " + LanguageHelper.GetString("Standard"), 33 },
                { LanguageHelper.GetString("Bright") + " - " + LanguageHelper.GetString("Movie"), 34 },
                { LanguageHelper.GetString("Bright") + " - " + LanguageHelper.GetString("Standard"), 35 },
                { LanguageHelper.GetString("Dynamic") + " - " + LanguageHelper.GetString("Movie"), 36 },
                { LanguageHelper.GetString("Dynamic") + " - " + LanguageHelper.GetString("Standard"), 37 },
                { LanguageHelper.GetString("Customize") + " - " + LanguageHelper.GetString("Movie"), 38 },
                { LanguageHelper.GetString("Customize") + " - " + LanguageHelper.GetString("Standard"), 39 },
                { LanguageHelper.GetString("Calibration"), 22 }

            };
            return dict;
        }

        private static string defaultPictureModeT40 = LanguageHelper.GetString("Calibration");
        public static string DefaultPictureModeT40 { get => defaultPictureModeT40; set => defaultPictureModeT40 = value; }

        public static List<string> PictureModeTizen40Options => PictureModeTizen40Dictionary.Keys.ToList();

        private static Dictionary<string, int> pictureModeTizen40Dictionary = InitPictureModeTizen40Dictionary();
        public static Dictionary<string, int> PictureModeTizen40Dictionary { get => pictureModeTizen40Dictionary; set => pictureModeTizen40Dictionary = value; }

        /// <summary>
        /// Uses a different code scheme from Orsay/Tizen24: Dynamic 0, Live 1, Movie 2, Natural 4,
        /// Calibration 22. Only Calibration goes through GetString; the other keys are literal.
        /// DefaultPictureModeT40 comes from the same GetString("Calibration") call, and
        /// ReInitCombosDictionary refreshes both together.
        /// </summary>
        public static Dictionary<string, int> InitPictureModeTizen40Dictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { "Dynamic", 0 },
                { "Live", 1 },
                { "Movie", 2 },
                { "Natural", 4},
                { LanguageHelper.GetString("Calibration"), 22 }
            }; 
            return dict;
        }


        public static List<string> PictureModeMMFAptions => PictureModeMMFADictionary.Keys.ToList();

        private static Dictionary<string, int> pictureModeMMFADictionary = InitPictureModeMMFADictionary();
        public static Dictionary<string, int> PictureModeMMFADictionary { get => pictureModeMMFADictionary; set => pictureModeMMFADictionary = value; }

        /// <summary>
        /// Follows the Tizen40 scheme but puts Standard at code 4 in place of Natural. It adds
        /// DICOM Simulation Mode 49, Adaptive Picture 50 and Director Mode 51.
        /// </summary>
        public static Dictionary<string, int> InitPictureModeMMFADictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { "Dynamic", 0 },
                { "Live", 1 },
                { "Movie", 2 },
                { "Standard", 4},
                { LanguageHelper.GetString("Calibration"), 22 },
                { "DICOM Simulation Mode" ,49 },
                { "Adaptive Picture", 50 },
                { "Director Mode", 51 }
            };
            return dict;
        }

        public static List<string> PictureModeTizen60Options => PictureModeTizen60Dictionary.Keys.ToList();

        private static Dictionary<string, int> pictureModeTizen60Dictionary = InitPictureModeTizen60Dictionary();
        public static Dictionary<string, int> PictureModeTizen60Dictionary { get => pictureModeTizen60Dictionary; set => pictureModeTizen60Dictionary = value; }

        /// <summary>
        /// Same entries and codes as the MMFA table, except that Calibration is the literal text,
        /// not a GetString result. ReInitCombosDictionary does not rebuild this table.
        /// </summary>
        public static Dictionary<string, int> InitPictureModeTizen60Dictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { "Dynamic", 0 },
                { "Live", 1 },
                { "Movie", 2 },
                { "Standard", 4},
                { "Calibration", 22 },
                { "DICOM Simulation Mode" ,49 },
                { "Adaptive Picture", 50 },
                { "Director Mode", 51 }
            };
            return dict;
        }

        public static List<string> PictureModeCV4BOptions => PictureModeCV4BDictionary.Keys.ToList();

        private static Dictionary<string, int> pictureModeCV4BDictionary = InitPictureModeCV4BDictionary();
        public static Dictionary<string, int> PictureModeCV4BDictionary { get => pictureModeCV4BDictionary; set => pictureModeCV4BDictionary = value; }

        /// <summary>
        /// A single entry, literal Calibration 22, so its Options list offers one choice.
        /// </summary>
        public static Dictionary<string, int> InitPictureModeCV4BDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { "Calibration", 22 }

            };
            return dict;
        }

        private static Dictionary<string, int> pictureModeCombinedDictionary = InitPictureModeCombinedDictionary();
        public static Dictionary<string, int> PictureModeCombinedDictionary { get => pictureModeCombinedDictionary; set => pictureModeCombinedDictionary = value; }

        /// <summary>
        /// Union of the picture-mode tables. Natural and Standard both map to 4, so turning 4 back
        /// into a label is not unique. The literal Dynamic (0) and the joined GetString labels
        /// starting with Dynamic (36, 37) are separate keys because the joined strings contain " -
        /// ".
        /// </summary>
        public static Dictionary<string, int> InitPictureModeCombinedDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { "Dynamic", 0 },
                { "Live", 1 },
                { "Movie", 2 },
                { "Natural", 4},
                { "Standard", 4},
                { DefaultPictureMode, 32 },
                { LanguageHelper.GetString("Stanadard") + " - " + LanguageHelper.GetString("Standard"), 33 },
                { LanguageHelper.GetString("Bright") + " - " + LanguageHelper.GetString("Movie"), 34 },
                { LanguageHelper.GetString("Bright") + " - " + LanguageHelper.GetString("Standard"), 35 },
                { LanguageHelper.GetString("Dynamic") + " - " + LanguageHelper.GetString("Movie"), 36 },
                { LanguageHelper.GetString("Dynamic") + " - " + LanguageHelper.GetString("Standard"), 37 },
                { LanguageHelper.GetString("Customize") + " - " + LanguageHelper.GetString("Movie"), 38 },
                { LanguageHelper.GetString("Customize") + " - " + LanguageHelper.GetString("Standard"), 39 },
                { LanguageHelper.GetString("Calibration"), 22 },
                { "DICOM Simulation Mode" ,49 },
                { "Adaptive Picture", 50 },
                { "Director Mode", 51 },
            }; ;
            return dict;
        }


        private static string defaultDynamicContrast = LanguageHelper.GetString("Off");
        public static string DefaultDynamicContrast => defaultDynamicContrast;

        /// <summary>
        /// Readonly and built once, so the default Off label keeps the GetString result from type
        /// initialization; the other keys are literal. Codes: Off 0, Low (On) 1, Medium 2, High 3.
        /// </summary>
        private static readonly Dictionary<string, int> dynamicContrastDictionary = new Dictionary<string, int>
        {
            { DefaultDynamicContrast, 0 },
            { "Low (On)", 1 },
            { "Medium", 2 },
            { "High", 3 },
        };

        public static List<string> DynamicContrastOptions => DynamicContrastDictionary.Keys.ToList();
        public static Dictionary<string, int> DynamicContrastDictionary => dynamicContrastDictionary;

        private static string defaultRGBOnlyMode = LanguageHelper.GetString("Off");
        public static string DefaultRGBOnlyMode { get => defaultRGBOnlyMode; set => defaultRGBOnlyMode = value; }
        public static List<string> RGBOnlyModeOptions => RGBOnlyModeDictionary.Keys.ToList();

        private static Dictionary<string, int> rgbOnlyModeDictionary = InitRGBOnlyModeDictionary();
        public static Dictionary<string, int> RGBOnlyModeDictionary { get => rgbOnlyModeDictionary; set => rgbOnlyModeDictionary = value; }

        /// <summary>
        /// RGB-only mode: Off 0, Enable Low Input 1, Enable High Input 2, Enable All Inputs 3.
        /// </summary>
        public static Dictionary<string, int> InitRGBOnlyModeDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultRGBOnlyMode, 0 },
                { LanguageHelper.GetString("Enable Low Input"), 1 },
                { LanguageHelper.GetString("Enable High Input"), 2 },
                { LanguageHelper.GetString("Enable All Inputs"), 3 },
            };
            return dict;
        }

        private static string defaultColorSpace = LanguageHelper.GetString("Native");
        public static string DefaultColorSpace { get => defaultColorSpace; set => defaultColorSpace = value; }
        public static List<string> ColorSpaceOptions => ColorSpaceDictionary.Keys.ToList();

        private static Dictionary<string, int> colorSpaceDictionary = InitColorSpaceDictionary();
        /// <summary>
        /// Native 0, Manual 1, Auto 2. The combined color-space table below repeats these three
        /// with the same codes.
        /// </summary>
        public static Dictionary<string, int> InitColorSpaceDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultColorSpace, 0 },
                { LanguageHelper.GetString("Manual"), 1 },
                { LanguageHelper.GetString("Auto"), 2 },
            };
            return dict;
        }
        public static Dictionary<string, int> ColorSpaceDictionary { get => colorSpaceDictionary; set => colorSpaceDictionary = value; }

        /// <summary>
        /// Literal DCI-P3, the code-3 key in the T40, T60 and Combine tables.
        /// ReInitCombosDictionary neither reassigns it nor needs to.
        /// </summary>
        private static string defaultColorSpaceT40 = "DCI-P3";
        public static string DefaultColorSpaceT40 { get => defaultColorSpaceT40; set => defaultColorSpaceT40 = value; }
        public static List<string> ColorSpaceT40Options => ColorSpaceT40Dictionary.Keys.ToList();

        private static Dictionary<string, int> colorSpaceT40Dictionary = InitColorSpaceT40Dictionary();
        /// <summary>
        /// Has no Native or Manual entries: Auto 2, DCI-P3 3, Adobe RGB 4, BT.709 5. The codes
        /// therefore start at 2 and agree with the Native/Manual/Auto table where the two overlap.
        /// </summary>
        public static Dictionary<string, int> InitColorSpaceT40Dictionary()
        {
            var dict = new Dictionary<string, int>
            {
                
                {  LanguageHelper.GetString("Auto"), 2 },
                { DefaultColorSpaceT40, 3 },
                {  "Adobe RGB", 4 },
                { "BT.709", 5 },
            };
            return dict;
        }
        public static Dictionary<string, int> ColorSpaceT40Dictionary { get => colorSpaceT40Dictionary; set => colorSpaceT40Dictionary = value; }

        public static List<string> ColorSpaceT60Options => ColorSpaceT60Dictionary.Keys.ToList();

        private static Dictionary<string, int> colorSpaceT60Dictionary = InitColorSpaceT60Dictionary();
        /// <summary>
        /// The T40 entries plus BT.2020 6.
        /// </summary>
        public static Dictionary<string, int> InitColorSpaceT60Dictionary()
        {
            var dict = new Dictionary<string, int>
            {

                {  LanguageHelper.GetString("Auto"), 2 },
                { DefaultColorSpaceT40, 3 },
                {  "Adobe RGB", 4 },
                { "BT.709", 5 },
                {  "BT.2020", 6 }
            };
            return dict;
        }
        public static Dictionary<string, int> ColorSpaceT60Dictionary { get => colorSpaceT60Dictionary; set => colorSpaceT60Dictionary = value; }

        private static string defaultColorSpaceOutdoor = "Custom";
        public static string DefaultColorSpaceOutdoor { get => defaultColorSpaceOutdoor; set => defaultColorSpaceOutdoor = value; }
        public static List<string> ColorSpaceOutdoorOptions => ColorSpaceOutdoorDictionary.Keys.ToList();

        private static Dictionary<string, int> colorSpaceOutdoorDictionary = InitColorSpaceOutdoorDictionary();
        /// <summary>
        /// The literal Custom default takes code 3, which is DCI-P3's code in the T40 and T60
        /// tables. The same code therefore reads as a different label depending on which table is
        /// consulted.
        /// </summary>
        public static Dictionary<string, int> InitColorSpaceOutdoorDictionary()
        {
            var dict = new Dictionary<string, int>
            {

                { DefaultColorSpaceOutdoor, 3 },
                {  "Adobe RGB", 4 },
                { "BT.709", 5 },
            };
            return dict;
        }
        public static Dictionary<string, int> ColorSpaceOutdoorDictionary { get => colorSpaceOutdoorDictionary; set => colorSpaceOutdoorDictionary = value; }

        private static string defaultColorSpaceMMFA = "Custom";
        public static string DefaultColorSpaceMMFA { get => defaultColorSpaceMMFA; set => defaultColorSpaceMMFA = value; }
        public static List<string> ColorSpaceMMFAOptions => ColorSpaceMMFADictionary.Keys.ToList();

        private static Dictionary<string, int> colorSpaceMMFADictionary = InitColorSpaceMMFADictionary();
        /// <summary>
        /// Custom is code 2 here, the code Auto has in the other color-space tables; Adobe RGB 4
        /// and BT.709 5 match them.
        /// </summary>
        public static Dictionary<string, int> InitColorSpaceMMFADictionary()
        {
            var dict = new Dictionary<string, int>
            {

                { DefaultColorSpaceMMFA, 2 },
                {  "Adobe RGB", 4 },
                { "BT.709", 5 },
            };
            return dict;
        }
        public static Dictionary<string, int> ColorSpaceMMFADictionary { get => colorSpaceMMFADictionary; set => colorSpaceMMFADictionary = value; }

        private static Dictionary<string, int> colorSpaceCombineDictionary = InitColorSpaceCombineDictionary();
        /// <summary>
        /// Each code from 0 to 6 appears once: the Native/Manual/Auto table joined with the T60
        /// entries from DCI-P3 up. Custom, from the Outdoor and MMFA tables, is not in it.
        /// </summary>
        public static Dictionary<string, int> InitColorSpaceCombineDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultColorSpace, 0 },
                { LanguageHelper.GetString("Manual"), 1 },
                { LanguageHelper.GetString("Auto"), 2 },
                { DefaultColorSpaceT40, 3 },
                {  "Adobe RGB", 4 },
                { "BT.709", 5 },
                {  "BT.2020", 6 }
            };
            return dict;
        }
        public static Dictionary<string, int> ColorSpaceCombineDictionary { get => colorSpaceCombineDictionary; set => colorSpaceCombineDictionary = value; }


        private static string defaultColorSpaceColor = LanguageHelper.GetString("Low");
        public static string DefaultColorSpaceColor { get => defaultColorSpaceColor; set => defaultColorSpaceColor = value; }
        public static List<string> ColorSpaceColorOptions=> ColorSpaceColorDictionary.Keys.ToList();
        private static Dictionary<string, int> colorSpaceColorDictionary = InitColorSpaceColorDictionary();
        /// <summary>
        /// Low 0, Medium 1, High 2, then User 1 to User 3 as 3 to 5.
        /// </summary>
        public static Dictionary<string, int> InitColorSpaceColorDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultColorSpaceColor, 0 },
                { LanguageHelper.GetString("Medium"), 1 },
                { LanguageHelper.GetString("High"), 2 },
                { LanguageHelper.GetString("User 1"), 3 },
                { LanguageHelper.GetString("User 2"), 4 },
                { LanguageHelper.GetString("User 3"), 5 },
            };
            return dict;
        }
        public static Dictionary<string, int> ColorSpaceColorDictionary { get => colorSpaceColorDictionary; set => colorSpaceColorDictionary = value; }


        private static string defaultExpertPattern = LanguageHelper.GetString("Off");
        public static string DefaultExpertPattern => defaultExpertPattern;

        /// <summary>
        /// Readonly. Off is 0 and Pattern1 to Pattern9 are 1 to 9, so each pattern's number equals
        /// its code, for example Pattern7(Red) is 7.
        /// </summary>
        private static readonly Dictionary<string, int> expertPatternDictionary = new Dictionary<string, int>
        {
            { DefaultExpertPattern, 0 },
            { "Pattern1", 1 },
            { "Pattern2", 2 },
            { "Pattern3(Color Bar)", 3 },
            { "Pattern4(HRamp)", 4 },
            { "Pattern5(VRamp)", 5 },
            { "Pattern6(White)", 6 },
            { "Pattern7(Red)", 7 },
            { "Pattern8(Blue)", 8 },
            { "Pattern9(Green)", 9 }
        };
        public static List<string> ExpertPatternOptions => ExpertPatternDictionary.Keys.ToList();
        public static Dictionary<string, int> ExpertPatternDictionary => expertPatternDictionary;


        private static string defaultMotionLighting = LanguageHelper.GetString("Off");
        public static string DefaultMotionLighting => defaultMotionLighting;

        /// <summary>
        /// Readonly Off 0 and On 1. Both are GetString labels fixed at type initialization.
        /// </summary>
        private static readonly Dictionary<string, int> motionLightingDictionary = new Dictionary<string, int>
        {
            { DefaultMotionLighting, 0 },
            { LanguageHelper.GetString("On"), 1 },
        };
        public static List<string> MotionLightingOptions => MotionLightingDictionary.Keys.ToList();
        public static Dictionary<string, int> MotionLightingDictionary => motionLightingDictionary;
        
        private static string defaultColorToneForPicModeText = LanguageHelper.GetString("Standard");
        public static string DefaultColorToneForPicModeText { get => defaultColorToneForPicModeText; set => defaultColorToneForPicModeText = value; }

        /// <summary>
        /// Returns a new ObservableCollection copied from the keys on each read, not a List. Each
        /// binding gets its own collection, and edits to it do not reach the dictionary.
        /// </summary>
        public static ObservableCollection<string> ColorToneOptionsForPicModeText => new ObservableCollection<string>(ColorTonePicModeTextDictionary.Keys);

        private static Dictionary<string, int> colorTonePicModeTextDictionary = InitColorToneTextDictionary();
        public static Dictionary<string, int> ColorTonePicModeTextDictionary { get => colorTonePicModeTextDictionary; set => colorTonePicModeTextDictionary = value; }

        public static Dictionary<string, int> InitColorToneTextDictionary()
        {
            // The default Standard is code 80, while the other entries are 1 to 3. The default is
            // therefore neither the lowest code nor part of the 1-to-3 run.
            var dict = new Dictionary<string, int>
            {
                { DefaultColorToneForPicModeText, 80 },
                { LanguageHelper.GetString("Normal"), 1 },
                { LanguageHelper.GetString("Bluish"), 2 },
                { LanguageHelper.GetString("Reddish"), 3 },
            };
            return dict;
        }


        private static string defaultColorToneForPicModeVideo = LanguageHelper.GetString("Standard");
        public static string DefaultColorToneForPicModeVideo { get => defaultColorToneForPicModeVideo; set => defaultColorToneForPicModeVideo = value; }

        public static ObservableCollection<string> ColorToneOptionsForPicModeVideo => new ObservableCollection<string>(ColorTonePicModeVideoDictionary.Keys);

        private static Dictionary<string, int> colorTonePicModeVideoDictionary = InitColorToneVideoDictionary();
        public static Dictionary<string, int> ColorTonePicModeVideoDictionary { get => colorTonePicModeVideoDictionary; set => colorTonePicModeVideoDictionary = value; }

        public static Dictionary<string, int> InitColorToneVideoDictionary()
        {
            // The video variant keeps Standard 80, Normal 1 and Bluish 2, but has Warm1 3 and
            // Warm2 4 where the text variant has Reddish 3. Code 3 therefore names different
            // labels in the two tables.
            var dict = new Dictionary<string, int>
            {
                { DefaultColorToneForPicModeVideo, 80 },
                { LanguageHelper.GetString("Normal"), 1 },
                { LanguageHelper.GetString("Bluish"), 2 },
                { LanguageHelper.GetString("Warm1"), 3 },
                { LanguageHelper.GetString("Warm2"), 4 },
            };
            return dict;
        }


        private static string defaultMPEGNoiseFilter = LanguageHelper.GetString("Off");
        public static string DefaultMPEGNoiseFilter { get => defaultMPEGNoiseFilter; set => defaultMPEGNoiseFilter = value; }
        public static List<string> MPEGNoiseFilterOptions => MPEGNoiseFilterDictionary.Keys.ToList();

        private static Dictionary<string, int> mpegNoiseFilterDictionary = InitMPEGNoiseFilterDictionary();
        public static Dictionary<string, int> MPEGNoiseFilterDictionary { get => mpegNoiseFilterDictionary; set => mpegNoiseFilterDictionary = value; }

        public static Dictionary<string, int> InitMPEGNoiseFilterDictionary()
        {
            // Off 0, Low 1, Medium 2, High 3, Auto 4. Auto comes last here although it is the
            // default in several other tables.
            var dict = new Dictionary<string, int>
            {
                { DefaultMPEGNoiseFilter, 0 },
                { LanguageHelper.GetString("Low"), 1 },
                { LanguageHelper.GetString("Medium"), 2 },
                { LanguageHelper.GetString("High"), 3 },
                { LanguageHelper.GetString("Auto"), 4 },
            };
            return dict;
        }


        private static string defaultHDMIBlackLevel = LanguageHelper.GetString("Auto");
        public static string DefaultHDMIBlackLevel { get => defaultHDMIBlackLevel; set => defaultHDMIBlackLevel = value; }
        public static List<string> HDMIBlackLevelOptions => HDMIBlackLevelDictionary.Keys.ToList();

        private static Dictionary<string, int> hdmiBlackLevelDictionary = InitHDMIBlackLevelDictionary();
        public static Dictionary<string, int> HDMIBlackLevelDictionary { get => hdmiBlackLevelDictionary; set => hdmiBlackLevelDictionary = value; }
     
        /// <summary>
        /// Auto is both the default and code 0; Low 1, Normal 2.
        /// </summary>
        public static Dictionary<string, int> InitHDMIBlackLevelDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultHDMIBlackLevel, 0 },
                { LanguageHelper.GetString("Low"), 1 },
                { LanguageHelper.GetString("Normal"), 2 },
            };
            return dict;
        }

        private static string defaultFilmMode = LanguageHelper.GetString("Off");
        public static string DefaultFilmMode { get => defaultFilmMode; set => defaultFilmMode = value; }
        public static List<string> FilmModeOptions => FilmModeDictionary.Keys.ToList();

        private static Dictionary<string, int> filmModeDictionary = InitFilmModeDictionary();
        public static Dictionary<string, int> FilmModeDictionary { get => filmModeDictionary; set => filmModeDictionary = value; }

        /// <summary>
        /// Off 0, Video 1, Film 2.
        /// </summary>
        public static Dictionary<string, int> InitFilmModeDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultFilmMode, 0 },
                { LanguageHelper.GetString("Video"), 1 },
                { LanguageHelper.GetString("Film"), 2 },
            };
            return dict;
        }

        public static List<string> FilmModeOptionsT60 => FilmModeDictionaryT60.Keys.ToList();

        private static Dictionary<string, int> filmModeDictionaryT60 = InitFilmModeDictionaryT60();
        public static Dictionary<string, int> FilmModeDictionaryT60 { get => filmModeDictionaryT60; set => filmModeDictionaryT60 = value; }

        /// <summary>
        /// Only Off 0 and a literal Auto 2; code 1 does not appear.
        /// </summary>
        public static Dictionary<string, int> InitFilmModeDictionaryT60()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultFilmMode, 0 },              
                { "Auto", 2 },
            };
            return dict;
        }

        private static Dictionary<string, int> filmModeDictionaryCombined = InitFilmModeDictionaryCombined();
        public static Dictionary<string, int> FilmModeDictionaryCombined { get => filmModeDictionaryCombined; set => filmModeDictionaryCombined = value; }

        /// <summary>
        /// Film and Auto both map to 2, so converting code 2 back to a label may give either one.
        /// </summary>
        public static Dictionary<string, int> InitFilmModeDictionaryCombined()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultFilmMode, 0 },
                { LanguageHelper.GetString("Video"), 1 },
                { LanguageHelper.GetString("Film"), 2 },
                { "Auto",2 }
            };
            return dict;
        }

        private static string defaultAutoMotionPlus = "Off";
        public static string DefaultAutoMotionPlus => defaultAutoMotionPlus;

        /// <summary>
        /// Literal labels Off 0, Custom 4 and Auto 6; codes 1 to 3 and 5 are not present.
        /// </summary>
        private static readonly Dictionary<string, int> autoMotionPlusDictionary = new Dictionary<string, int>
        {
            { DefaultAutoMotionPlus, 0 },            
            { "Custom", 4 },
            { "Auto", 6 },
        };
        public static List<string> AutoMotionPlusOptions => AutoMotionPlusDictionary.Keys.ToList();
        public static Dictionary<string, int> AutoMotionPlusDictionary => autoMotionPlusDictionary;

        private static string defaultBlurJudderReduction = "0";
        public static string DefaultBlurJudderReduction => defaultBlurJudderReduction;

        /// <summary>
        /// Labels "0" to "10" map to the equal integer, so parsing a label gives the same value as
        /// looking it up.
        /// </summary>
        private static readonly Dictionary<string, int> blurJudderReductionDictionary = new Dictionary<string, int>
        {
            { DefaultBlurJudderReduction, 0 },
            { "1", 1 },
            { "2", 2 },
            { "3", 3 },
            { "4", 4 },
            { "5", 5 },
            { "6", 6 },
            { "7", 7 },
            { "8", 8 },
            { "9", 9 },
            { "10", 10 }
        };
        public static List<string> BlurJudderReductionOptions => BlurJudderReductionDictionary.Keys.ToList();
        public static Dictionary<string, int> BlurJudderReductionDictionary => blurJudderReductionDictionary;


        private static string defaultPIP = LanguageHelper.GetString("Off");
        public static string DefaultPIP => defaultPIP;

        /// <summary>
        /// The Off label comes from GetString and is fixed at type initialization, while On is a
        /// literal.
        /// </summary>
        private static readonly Dictionary<string, int> pipDictionary = new Dictionary<string, int>
        {
            { DefaultPIP, 0 },
            { "On", 1 },
        };
        public static List<string> PIPOptions => PIPDictionary.Keys.ToList();
        public static Dictionary<string, int> PIPDictionary => pipDictionary;


        private static string defaultHDRToneMapping = "Static";
        public static string DefaultHDRToneMapping => defaultHDRToneMapping;

        /// <summary>
        /// Static 0 and Active 1. HDRToneMappingOptions below reads this field directly; with no
        /// setter, that is the same dictionary the property returns.
        /// </summary>
        private static readonly Dictionary<string, int> hdrToneMappingDictionary = new Dictionary<string, int>
        {
            { DefaultHDRToneMapping, 0 },
            { "Active", 1 },
           
        };
        public static List<string> HDRToneMappingOptions => hdrToneMappingDictionary.Keys.ToList();
        public static Dictionary<string, int> HDRToneMappingDictionary => hdrToneMappingDictionary;

        private static string defaultPIPSource = "DVI";
        public static string DefaultPIPSource => defaultPIPSource;

        /// <summary>
        /// Literal PIP source labels: DVI 24, then HDMI1, HDMI2 and HDMI3 at 33, 35 and 49, with
        /// each _PC variant one above its HDMI code, and DisplayPort 1 to 3 at 37 to 39.
        /// </summary>
        private static readonly Dictionary<string, int> pipSourceDictionary = new Dictionary<string, int>
        {
            { DefaultPIPSource, 24 },
            { "HDMI1", 33 },
            { "HDMI1_PC", 34 },
            { "HDMI2", 35 },
            { "HDMI2_PC", 36 },
            { "HDMI3", 49},
            { "HDMI3_PC", 50},
            { "DisplayPort(DisplayPort1)", 37 },
            { "DisplayPort2", 38 },
            { "DisplayPort3", 39 },
        };
        public static List<string> PIPSourceOptions => PIPSourceDictionary.Keys.ToList();
        public static Dictionary<string, int> PIPSourceDictionary => pipSourceDictionary;

        private static string defaultPIPSize = LanguageHelper.GetString("Off");
        public static string DefaultPIPSize => defaultPIPSize;

        /// <summary>
        /// PIP sizes use codes 0, 4 to 9 and 16, with Off as 0. The labels are not in code order;
        /// for example, Medium 6, Large 7 and Small 8.
        /// </summary>
        private static readonly Dictionary<string, int> pipSizeDictionary = new Dictionary<string, int>
        {
            { DefaultPIPSize, 0 },
            { "Double 1(Double Window)", 4 },
            { "Double 2(Double Wide)", 5 },
            { "Medium", 6 },
            { "Large", 7 },
            { "Small", 8 },
            { "Double 3(POP)", 9 },
            { "Custom", 16 },
        };
        public static List<string> PIPSizeOptions => PIPSizeDictionary.Keys.ToList();
        public static Dictionary<string, int> PIPSizeDictionary => pipSizeDictionary;


        private static string defaultPIPSoundSelect = "Sub";
        public static string DefaultPIPSoundSelect => defaultPIPSoundSelect;

        /// <summary>
        /// Sub is the default at 0 and Main is 1.
        /// </summary>
        private static readonly Dictionary<string, int> pipSoundSelectDictionary = new Dictionary<string, int>
        {
            { DefaultPIPSoundSelect, 0 },
            { "Main", 1 },
        };
        public static List<string> PIPSoundSelectOptions => PIPSoundSelectDictionary.Keys.ToList();
        public static Dictionary<string, int> PIPSoundSelectDictionary => pipSoundSelectDictionary;


        private static string defaultPIPPosition = "PIP Off(Get Only)";
        public static string DefaultPIPPosition => defaultPIPPosition;

        /// <summary>
        /// PIP Off(Get Only) is 0, then the corners go clockwise: Upper Left 1, Upper Right 2,
        /// Lower Right 3, Lower Left 4.
        /// </summary>
        private static readonly Dictionary<string, int> pipPositionDictionary = new Dictionary<string, int>
        {
            { DefaultPIPPosition, 0 },
            { "Upper Left", 1 },
            { "Upper Right", 2 },
            { "Lower Right", 3 },
            { "Lower Left", 4 },
        };
        public static List<string> PIPPositionOptions => PIPPositionDictionary.Keys.ToList();
        public static Dictionary<string, int> PIPPositionDictionary => pipPositionDictionary;

        private static string defaultAutoPowerOn = LanguageHelper.GetString("Disable");
        public static string DefaultAutoPowerOn  { get => defaultAutoPowerOn; set => defaultAutoPowerOn = value; }
        public static List<string> AutoPowerOnOptions => AutoPowerOnDictionary.Keys.ToList();
        /// <summary>
        /// Disable 0, Enable 1.
        /// </summary>
        public static Dictionary<string, int> InitAutoPowerOnDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultAutoPowerOn, 0 },
                { LanguageHelper.GetString("Enable"), 1 },
            };
            return dict;
        }

        private static Dictionary<string, int> autoPowerOnDictionary = InitAutoPowerOnDictionary();
        public static Dictionary<string, int> AutoPowerOnDictionary { get => autoPowerOnDictionary; set => autoPowerOnDictionary = value; }

        private static string defaultAutoPowerOff = LanguageHelper.GetString("None");
        public static string DefaultAutoPowerOff { get => defaultAutoPowerOff; set => defaultAutoPowerOff = value; }
        public static List<string> AutoPowerOffOptions => AutoPowerOffDictionary.Keys.ToList();
        /// <summary>
        /// None 0, 4 hours 1, 8 hours 2, 10 hours 3. The code is a position, not an hour count; for
        /// example, 8 hours gives 2.
        /// </summary>
        public static Dictionary<string, int> InitAutoPowerOffDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultAutoPowerOff, 0 },
                { LanguageHelper.GetString("4 hours"), 1 },
                { LanguageHelper.GetString("8 hours"), 2 },
                { LanguageHelper.GetString("10 hours"), 3 },
            };
            return dict;
        }

        private static Dictionary<string, int> autoPowerOffDictionary = InitAutoPowerOffDictionary();
        public static Dictionary<string, int> AutoPowerOffDictionary { get => autoPowerOffDictionary; set => autoPowerOffDictionary = value; }


        public static List<string> AutoPowerOffTizen40Options => AutoPowerOffTizen40Dictionary.Keys.ToList();
        public static Dictionary<string, int> InitAutoPowerOffTizen40Dictionary()
        {
            // The base auto-power-off entries plus a literal 16 hours at 4.
            var dict = new Dictionary<string, int>
            {
                { DefaultAutoPowerOff, 0 },
                { LanguageHelper.GetString("4 hours"), 1 },
                { LanguageHelper.GetString("8 hours"), 2 },
                { LanguageHelper.GetString("10 hours"), 3 },
                { "16 hours", 4},
            };
            return dict;
        }

        private static Dictionary<string, int> autoPowerOffTizen40Dictionary = InitAutoPowerOffTizen40Dictionary();
        public static Dictionary<string, int> AutoPowerOffTizen40Dictionary { get => autoPowerOffTizen40Dictionary; set => autoPowerOffTizen40Dictionary = value; }


        /// <summary>
        /// The initializer calls InitAutoPowerOffCombinedDictionary, which sits further down; that
        /// is allowed for a method. The method reads DefaultAutoPowerOff, whose field is
        /// initialized above, so the code-0 key is not null.
        /// </summary>
        private static Dictionary<string, int> autoPowerOffCombinedDictionary = InitAutoPowerOffCombinedDictionary();

        public static Dictionary<string, int> AutoPowerOffCombinedDictionary { get => autoPowerOffCombinedDictionary; set => autoPowerOffCombinedDictionary = value; }
        /// <summary>
        /// Reads the backing field, not the property. Both refer to whatever dictionary was last
        /// assigned, because the setter replaces that field.
        /// </summary>
        public static List<string> AutoPowerOffCombinedOptions => autoPowerOffCombinedDictionary.Keys.ToList();
        /// <summary>
        /// Same five entries and codes as the Tizen40 auto-power-off table, built as a separate
        /// instance.
        /// </summary>
        public static Dictionary<string, int> InitAutoPowerOffCombinedDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultAutoPowerOff, 0 },
                { LanguageHelper.GetString("4 hours"), 1 },
                { LanguageHelper.GetString("8 hours"), 2 },
                { LanguageHelper.GetString("10 hours"), 3 },
                { "16 hours", 4},
            };
            return dict;
        }

        private static string defaultStandbyControl = LanguageHelper.GetString("Force Power Off");
        public static string DefaultStandbyControl { get => defaultStandbyControl; set => defaultStandbyControl = value; }
        public static List<string> StandbyControlOptions => StandbyControlDictionary.Keys.ToList();

        private static Dictionary<string, int> standbyControlDictionary = InitStandbyControlDictionary();
        public static Dictionary<string, int> StandbyControlDictionary { get => standbyControlDictionary; set => standbyControlDictionary = value; }

        public static Dictionary<string, int> InitStandbyControlDictionary()
        {
            // Force Power Off 0, Force OFF and LED-OFF 1, Force OFF and LED-ON 5sec 2.
            var dict = new Dictionary<string, int>
            {
                { DefaultStandbyControl, 0 },
                { LanguageHelper.GetString("Force OFF and LED-OFF"), 1 },
                { LanguageHelper.GetString("Force OFF and LED-ON 5sec"), 2 },
            };
            return dict;
        }

        private static string defaultNetworkStandby = LanguageHelper.GetString("Off");
        public static string DefaultNetworkStandby { get => defaultNetworkStandby; set => defaultNetworkStandby = value; }
        public static List<string> NetworkStandbyOptions => NetworkStandbyDictionary.Keys.ToList();
        private static Dictionary<string, int> networkStandbyDictionary = InitNetworkStandbyDictionary();
        public static Dictionary<string, int> NetworkStandbyDictionary { get => networkStandbyDictionary; set => networkStandbyDictionary = value; }
        /// <summary>
        /// Off 0, On 1.
        /// </summary>
        public static Dictionary<string, int> InitNetworkStandbyDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultNetworkStandby, 0 },
                { LanguageHelper.GetString("On"), 1 },
            };
            return dict;
        }

        private static string defaultEnergySaving = LanguageHelper.GetString("Off");
        public static string DefaultEnergySaving => defaultEnergySaving;

        /// <summary>
        /// Readonly. Off comes from GetString, and the rest are literal: Low(On) 1, Medium 2, High
        /// 3.
        /// </summary>
        private static readonly Dictionary<string, int> energySavingDictionary = new Dictionary<string, int>
        {
            { DefaultEnergySaving, 0 },
            { "Low(On)", 1 },
            { "Medium", 2 },
            { "High", 3 },
        };
        public static List<string> EnergySavingOptions => EnergySavingDictionary.Keys.ToList();
        public static Dictionary<string, int> EnergySavingDictionary => energySavingDictionary;


        private static string defaultTransferFileType = "HSM Data";
        public static string DefaultTransferFileType => defaultTransferFileType;

        /// <summary>
        /// Uses the literal default text as its key instead of DefaultTransferFileType. Both
        /// strings are "HSM Data", so the default still finds code 0.
        /// </summary>
        private static readonly Dictionary<string, int> transferFileTypeDictionary = new Dictionary<string, int>
        {
            { "HSM Data", 0 },
            { "-", 1 },
        };
        public static List<string> TransferFileTypeOptions => TransferFileTypeDictionary.Keys.ToList();
        public static Dictionary<string, int> TransferFileTypeDictionary => transferFileTypeDictionary;

        /// <summary>
        /// A public mutable field. pitchDictionary stores this string in entry 18 at type
        /// initialization, so assigning a new string to Pitch0945 later does not change the
        /// dictionary.
        /// </summary>
        public static string Pitch0945 = "0.945";

        /// <summary>
        /// Maps the other way, from integer code to pitch text. Codes 1 to 27 are all present, but
        /// the values are not sorted; for example, 14 is 0.57 and 27 is 0.69. Indexing with a code
        /// outside 1 to 27 throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        private static readonly Dictionary<int, string> pitchDictionary = new Dictionary<int, string>
        {
            { 1, "1.15" },
            { 2, "1.5" },
            { 3, "2.0" },
            { 4, "2.5" },
            { 5, "3.0" },
            { 6, "4.0" },
            { 7, "6.0" },
            { 8, "8.0" },
            { 9, "0.84" },
            { 10, "1.26" },
            { 11, "1.68" },
            { 12, "2.1" },
            { 13, "8.5" },
            { 14, "0.57" },
            { 15, "0.63" },
            { 16, "2.52" },
            { 17, "4.2" },
            { 18, Pitch0945},
            { 19, "6.16" },
            { 20, "8.21" },
            { 21, "10.78" },
            { 22, "16.43" },
            { 23, "0.508" },
            { 24, "5.0" },
            { 25, "1.56" },
            { 26, "1.25" },
            { 27, "0.69" },
        };
        public static Dictionary<int, string> PitchDictionary => pitchDictionary;

        /// <summary>
        /// Maps codes to WxH text, with gaps between blocks: 7 to 16, 21 to 32, 39 to 48 and others
        /// are absent. Some texts repeat under different codes, such as 320x360 at 1 and 52 and
        /// 480x270 at 36 and 53, so a text found here cannot be traced back to a single code.
        /// </summary>
        private static readonly Dictionary<int, string> resolutionDictionary = new Dictionary<int, string>
        {
            { 1, "320x360" },
            { 2, "240x270" },
            { 3, "192x216" },
            { 4, "160x180" },
            { 5, "120x135" },
            { 6, "Unknown" },
            { 17, "192x288" },
            { 18, "120x180" },
            { 19, "80x120" },
            { 20, "56x84" },
            { 33, "384x216" },
            { 34, "240x135" },
            { 35, "160x90" },
            { 36, "480x270" },
            { 37, "320x180" },
            { 38, "192x108" },
            { 49, "960x540" },
            { 50, "480x540" },
            { 51, "640x360" },
            { 52, "320x360" },
            { 53, "480x270" },
            { 65, "96x216" },
            { 66, "60x135" },
            { 67, "40x90" },
            { 68, "120x270" },
            { 69, "160x360" },
            { 70, "240x540" },
            { 71, "192x432" },
            { 81, "1920x1080" },
            { 82, "1280x720" },
            { 83, "960x2160" },
            { 84, "640x720" },
            { 85, "480x360" },
            { 86, "480x720" },
            { 87, "480x648" },
            { 88, "480x432" },
            { 97, "112x168" },
            { 98, "112x112" },
            { 99, "56x168" },
            { 100, "56x112" },
            { 101, "84x126" },
            { 102, "84x84" },
            { 103, "42x126" },
            { 104, "42x84" },
            { 105, "64x96" },
            { 106, "64x64" },
            { 107, "32x96" },
            { 108, "32x64" },
            { 109, "42x63" },
            { 110, "42x42" },
            { 111, "21x63" },
            { 112, "21x42" },
            { 128, "1656x2184" },
            { 129, "2208x2184" },
            { 130, "2208x2496" },
            { 131, "552x2808" },
            { 132, "2208x2808" },
            { 133, "3312x1872" },
            { 134, "1960x1109" },
            { 135, "2240x1267" },
            { 136, "2520x1426" },
            { 137, "1104x624" },
            { 138, "1656x624" },
            { 139, "1104x936" },
            { 140, "1656x936" },
            { 141, "256x360" },
            { 142, "128x180" },
            { 144, "1920x540" },
        };
        public static Dictionary<int, string> ResolutionDictionary => resolutionDictionary;

        /// <summary>
        /// Maps codes to physical size text with the unit included as " mm", so any caller needing
        /// a number must strip the suffix. Codes run 1 to 17, 33 to 36 and 128 to 140.
        /// </summary>
        private static readonly Dictionary<int, string> physicalSizeDictionary = new Dictionary<int, string>
        {
            { 1, "368x414 mm" },
            { 2, "480x540 mm" },
            { 3, "480x720 mm" },
            { 4, "960x540 mm" },
            { 5, "806x453 mm" },
            { 6, "403x453 mm" },
            { 7, "240x540 mm" },
            { 8, "2422x1364 mm" },
            { 9, "1209x680 mm" },
            { 10, "806x1814 mm" },
            { 11, "806x1361 mm" },
            { 12, "403x907 mm" },
            { 13, "720x1620 mm" },
            { 14, "640x900 mm" },
            { 15, "600x338 mm" },
            { 16, "750x1688 mm" },
            { 17, "1328x747 mm" },
            { 33, "690x1035 mm" },
            { 34, "345x1035 mm" },
            { 35, "690x690 mm" },
            { 36, "345x690 mm" },
            { 128, "841x1109 mm" },
            { 129, "1121x1109 mm" },
            { 130, "1121x1267 mm" },
            { 131, "280x1426 mm" },
            { 132, "1121x1426 mm" },
            { 133, "1680x951 mm" },
            { 134, "1960x1109 mm" },
            { 135, "2240x1267 mm" },
            { 136, "2520x1426 mm" },
            { 137, "560x316 mm" },
            { 138, "840x316 mm" },
            { 139, "560x474 mm" },
            { 140, "840x474 mm" },
        };
        public static Dictionary<int, string> PhysicalSizeDictionary => physicalSizeDictionary;

        /// <summary>
        /// Maps codes to aspect-ratio text. Several ratios appear under more than one code, such as
        /// 8:9 at 1 and 4 and 4:9 at 5 and 12.
        /// </summary>
        private static readonly Dictionary<int, string> aspectRatioDictionary = new Dictionary<int, string>
        {
            { 1, "8:9" },
            { 2, "2:3" },
            { 3, "16:9" },
            { 4, "8:9" },
            { 5, "4:9" },
            { 6, "1:1" },
            { 7, "1:2" },
            { 8, "1:3" },
            { 9, "3:7" },
            { 10, "4:7" },
            { 11, "1:9" },
            { 12, "4:9" },
            { 13, "4:3" },
            { 14, "3:2" },
            { 15, "32:45" },
            { 16, "20:27" },
            { 17, "10:9" },
            { 18, "32:9" },
        };
        public static Dictionary<int, string> AspectRatioDictionary => aspectRatioDictionary;

        /// <summary>
        /// Maps codes to module text such as 2x3. Codes 1 to 26 are contiguous, and each text
        /// appears only once.
        /// </summary>
        private static readonly Dictionary<int, string> modulesDictionary = new Dictionary<int, string>
        {
            { 1, "2x3" },
            { 2, "2x4" },
            { 3, "4x3" },
            { 4, "8x3" },
            { 5, "1x3" },
            { 6, "8x6" },
            { 7, "4x6" },
            { 8, "4x12" },
            { 9, "2x2" },
            { 10, "1x2" },
            { 11, "3x7" },
            { 12, "4x8" },
            { 13, "1x9" },
            { 14, "4x9" },
            { 15, "6x6" },
            { 16, "7x7" },
            { 17, "8x8" },
            { 18, "9x9" },
            { 19, "2x6" },
            { 20, "3x3" },
            { 21, "3x6" },
            { 22, "3x2" },
            { 23, "4x2" },
            { 24, "5x6" },
            { 25, "5x4" },
            { 26, "8x1" }
        };
        public static Dictionary<int, string> ModulesDictionary => modulesDictionary;

        private static string defaultDST = LanguageHelper.GetString("Setup on Main Menu");
        public static string DefaultDST { get => defaultDST; set => defaultDST = value; }
        public static List<string> DSTOptionsTuner => DSTDictionaryTuner.Keys.ToList();

        private static Dictionary<string, int> dstDictionaryTuner = InitDSTDictionaryTuner();
        public static Dictionary<string, int> DSTDictionaryTuner { get => dstDictionaryTuner; set => dstDictionaryTuner = value; }

        /// <summary>
        /// Setup on Main Menu 0, Use Tuner DST 1, Manual Setup 2.
        /// </summary>
        public static Dictionary<string, int> InitDSTDictionaryTuner()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultDST, 0 },
                { LanguageHelper.GetString("Use Tuner DST"), 1 },
                { LanguageHelper.GetString("Manual Setup"), 2 },
            };
            return dict;
        }

        public static List<string> DSTOptionsTunerLess => DSTDictionaryTunerLess.Keys.ToList();

        private static Dictionary<string, int> dstDictionaryTunerLess = InitDSTDictionaryTunerLess();
        public static Dictionary<string, int> DSTDictionaryTunerLess { get => dstDictionaryTunerLess; set => dstDictionaryTunerLess = value; }
        /// <summary>
        /// Leaves out Use Tuner DST, so the codes are 0 and 2 with no 1. The remaining codes match
        /// the tuner table, so a stored code means the same in both.
        /// </summary>
        public static Dictionary<string, int> InitDSTDictionaryTunerLess()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultDST, 0 },
                { LanguageHelper.GetString("Manual Setup"), 2 },
            };
            return dict;
        }

        private static string defaultDSTMonth = LanguageHelper.GetString("January");
        public static string DefaultDSTMonth { get => defaultDSTMonth; set => defaultDSTMonth = value; }
        public static List<string> DSTMonthOptions => DSTMonthDictionary.Keys.ToList();

        private static Dictionary<string, int> dstMonthDictionary = InitDSTMonthDictionary();
        public static Dictionary<string, int> DSTMonthDictionary { get => dstMonthDictionary; set => dstMonthDictionary = value; }
        /// <summary>
        /// Months are zero-based, January 0 to December 11. For example, March gives 2, one less
        /// than its calendar number.
        /// </summary>
        public static Dictionary<string, int> InitDSTMonthDictionary()
        {
            var dict = new Dictionary<string, int>
            {
                { DefaultDSTMonth, 0 },
                { LanguageHelper.GetString("February"), 1 },
                { LanguageHelper.GetString("March"), 2 },
                { LanguageHelper.GetString("April"), 3 },
                { LanguageHelper.GetString("May"), 4 },
                { LanguageHelper.GetString("June"), 5 },
                { LanguageHelper.GetString("July"), 6 },
                { LanguageHelper.GetString("August"), 7 },
                { LanguageHelper.GetString("September"), 8 },
                { LanguageHelper.GetString("October"), 9 },
                { LanguageHelper.GetString("November"), 10 },
                { LanguageHelper.GetString("December"), 11 },
            };
            return dict;
        }

        private static string defaultDSTMonthDay = LanguageHelper.GetString("1st Sun");
        public static string DefaultDSTMonthDay { get => defaultDSTMonthDay; set => defaultDSTMonthDay = value; }
        public static List<string> DSTMonthDayOptions => DSTMonthDayDictionary.Keys.ToList();

        private static Dictionary<string, int> dstMonthDayDictionary = InitDSTMonthDayDictionary();
        public static Dictionary<string, int> DSTMonthDayDictionary { get => dstMonthDayDictionary; set => dstMonthDayDictionary = value; }
        public static Dictionary<string, int> InitDSTMonthDayDictionary()
        {
            // 1st Sun 0 to 4th Sun 3, then Last Sun 4.
            var dict = new Dictionary<string, int>
            {
                { DefaultDSTMonthDay, 0 },
                { LanguageHelper.GetString("2nd Sun"), 1 },
                { LanguageHelper.GetString("3rd Sun"), 2 },
                { LanguageHelper.GetString("4th Sun"), 3 },
                { LanguageHelper.GetString("Last Sun"), 4 }
            };
            return dict;
        }

        private static string defaultDSTWeekName = LanguageHelper.GetString("SUN");
        public static string DefaultDSTWeekName { get => defaultDSTWeekName; set => defaultDSTWeekName = value; }

        public static List<string> DSTWeekNameOptions => DSTWeekNameDictionary.Keys.ToList();

        private static Dictionary<string, int> dstWeekNameDictionary = InitDSTWeekNameDictionary();
        public static Dictionary<string, int> DSTWeekNameDictionary { get => dstWeekNameDictionary; set => dstWeekNameDictionary = value; }
        public static Dictionary<string, int> InitDSTWeekNameDictionary()
        {
            // Week days from SUN 0 to SAT 6, in calendar order.
            var dict = new Dictionary<string, int>
            {
                { DefaultDSTWeekName, 0 },
                { LanguageHelper.GetString("MON"), 1 },
                { LanguageHelper.GetString("TUE"), 2 },
                { LanguageHelper.GetString("WED"), 3 },
                { LanguageHelper.GetString("THU"), 4 },
                { LanguageHelper.GetString("FRI"), 5 },
                { LanguageHelper.GetString("SAT"), 6 }
            };
            return dict;
        }

        private static string defaultTimeOffsetName = LanguageHelper.GetString("Spring Forward");
        public static string DefaultTimeOffsetName => defaultTimeOffsetName;

        public static List<string> DSTTimeOffsetOptions => DSTTimeOffsetDictionary.Keys.ToList();
        /// <summary>
        /// Readonly, so Spring Forward 0 and Fall Back 1 keep the GetString labels from type
        /// initialization; ReInitCombosDictionary does not rebuild them.
        /// </summary>
        private static readonly Dictionary<string, int> dstTimeOffsetDictionary = new Dictionary<string, int>
        {
            { DefaultTimeOffsetName, 0 },
            { LanguageHelper.GetString("Fall Back"), 1 },
        };
        public static Dictionary<string, int> DSTTimeOffsetDictionary => dstTimeOffsetDictionary;


        private static string defaultAMPMName = LanguageHelper.GetString("AM");
        public static string DefaultAMPMName { get => defaultAMPMName; set => defaultAMPMName = value; }

        public static List<string> AMPMOptions => AMPMDictionary.Keys.ToList();

        private static Dictionary<string, int> amPMDictionary = InitAMPMDictionary();
        public static Dictionary<string, int> AMPMDictionary { get => amPMDictionary; set => amPMDictionary = value; }

        public static Dictionary<string, int> InitAMPMDictionary()
        {
            // AM 0, PM 1.
            var dict = new Dictionary<string, int>
            {
                { DefaultAMPMName, 0 },
                { LanguageHelper.GetString("PM"), 1 },
            };
            return dict;
        }

        private static string defaultOffTimer = "Inactivate";
        public static string DefaultOffTimer => defaultOffTimer;

        /// <summary>
        /// Literal labels Inactivate 0 and Activate 1.
        /// </summary>
        private static readonly Dictionary<string, int> offTimerDictionary = new Dictionary<string, int>
        {
            { DefaultOffTimer, 0 },
            { "Activate", 1 },
        };

        public static List<string> OffTimerOptions => OffTimerDictionary.Keys.ToList();
        public static Dictionary<string, int> OffTimerDictionary => offTimerDictionary;



        private static string defaultOnOffRepeatOption = LanguageHelper.GetString("Manual");
        public static string DefaultOnOffRepeatOption { get => defaultOnOffRepeatOption; set => defaultOnOffRepeatOption = value; }

        public static List<string> OnOffTimerRepeatOptions => OnOffTimerRepeatOptionDictionary.Keys.ToList();

        private static Dictionary<string, int> onOffTimerRepeatOptionDictionary = InitOnOffTimerRepeatOptionDictionary();
        public static Dictionary<string, int> OnOffTimerRepeatOptionDictionary { get => onOffTimerRepeatOptionDictionary; set => onOffTimerRepeatOptionDictionary = value; }
        public static Dictionary<string, int> InitOnOffTimerRepeatOptionDictionary()
        {
            // The default Manual is 255, outside the 0-to-5 range of the other entries. Code 255
            // therefore cannot be treated as one more step in that run.
            var dict = new Dictionary<string, int>
            {
                { DefaultOnOffRepeatOption, 255 },
                { LanguageHelper.GetString("Sun"), 0 },
                { LanguageHelper.GetString("Mon"), 1 },
                { LanguageHelper.GetString("Tue ~ Fri"), 2 },
                { LanguageHelper.GetString("Mon ~ Fri"), 3 },
                { LanguageHelper.GetString("Sat"), 4 },
                { LanguageHelper.GetString("Mon ~ Sat"), 5 },
                

            };
            return dict;
        }

        private static string defaultOnOffTimerSource = LanguageHelper.GetString("Internal/USB");
        public static string DefaultOnOffTimerSource { get => defaultOnOffTimerSource; set => defaultOnOffTimerSource = value; }

        public static List<string> OnOffTimerSourceOptionsOrsay => OnOffTimerSourceDictionaryOrsay.Keys.ToList();

        private static Dictionary<string, int> onOffTimerSourceDictionaryOrsay = InitOnOffTimerSourceDictionaryOrsay();
        public static Dictionary<string, int> OnOffTimerSourceDictionaryOrsay { get => onOffTimerSourceDictionaryOrsay; set => onOffTimerSourceDictionaryOrsay = value; }
        public static Dictionary<string, int> InitOnOffTimerSourceDictionaryOrsay()
        {
            // The Orsay input sources plus an entry with code 98. The default timer source takes
            // code 37, as the default does in the input-source tables.
            var dict = new Dictionary<string, int>
            {
                { LanguageHelper.GetString("DVI"), 24 },
                { LanguageHelper.GetString("HDMI"), 33 },
                { DefaultOnOffTimerSource, 37 },
                { LanguageHelper.GetString("DTV"), 96 },
                { "Internal/USB", 98 },
            }; ;
            return dict;
        }

        public static List<string> OnOffTimerSourceOptionsTizen => OnOffTimerSourceDictionaryTizen.Keys.ToList();

        private static Dictionary<string, int> onOffTimerSourceDictionaryTizen = InitOnOffTimerSourceDictionaryTizen();
        public static Dictionary<string, int> OnOffTimerSourceDictionaryTizen { get => onOffTimerSourceDictionaryTizen; set => onOffTimerSourceDictionaryTizen = value; }

        public static Dictionary<string, int> InitOnOffTimerSourceDictionaryTizen()
        {
            // The Tizen input sources plus the code-98 entry, which is inserted before Media.
            var dict = new Dictionary<string, int>
            {
                { "HDMI1", 33 },
                { LanguageHelper.GetString("HDMI2"), 35 },
                { DefaultOnOffTimerSource, 37 },
                { LanguageHelper.GetString("DTV"), 96 },
                { "Internal/USB", 98 },
                { LanguageHelper.GetString("Media"), 101 },
            }; ;
            return dict;
        }

        public static List<string> OnOffTimerSourceOptionsTizen60 => OnOffTimerSourceDictionaryTizen60.Keys.ToList();

        private static Dictionary<string, int> onOffTimerSourceDictionaryTizen60 = InitOnOffTimerSourceDictionaryTizen60();
        public static Dictionary<string, int> OnOffTimerSourceDictionaryTizen60 { get => onOffTimerSourceDictionaryTizen60; set => onOffTimerSourceDictionaryTizen60 = value; }

        public static Dictionary<string, int> InitOnOffTimerSourceDictionaryTizen60()
        {
            // The Tizen60 input sources without Multi View, plus the code-98 entry.
            var dict = new Dictionary<string, int>
            {
                { "HDMI1", 33 },
                { LanguageHelper.GetString("HDMI2"), 35 },
                { "HDMI3", 49 },
                { "HDMI4", 51 },
                { DefaultOnOffTimerSource, 37 },
                { LanguageHelper.GetString("DTV"), 96 },
                { "Internal/USB", 98 },
                { LanguageHelper.GetString("Media"), 101 },
            }; ;
            return dict;
        }

        public static List<string> OnOffTimerSourceOptionsTizen65 => OnOffTimerSourceDictionaryTizen65.Keys.ToList();

        private static Dictionary<string, int> onOffTimerSourceDictionaryTizen65 = InitOnOffTimerSourceDictionaryTizen65();
        public static Dictionary<string, int> OnOffTimerSourceDictionaryTizen65 { get => onOffTimerSourceDictionaryTizen65; set => onOffTimerSourceDictionaryTizen65 = value; }

        public static Dictionary<string, int> InitOnOffTimerSourceDictionaryTizen65()
        {
            // The Tizen65 input sources without SMARTVIEW+, plus the code-98 entry.
            var dict = new Dictionary<string, int>
            {
                { "HDMI1", 33 },
                { LanguageHelper.GetString("HDMI2"), 35 },
                { "HDMI3", 49 },
                { DefaultOnOffTimerSource, 37 },
                { LanguageHelper.GetString("DTV"), 96 },
                { "Internal/USB", 98 },
                { LanguageHelper.GetString("Media"), 101 },
            }; ;
            return dict;
        }

        private static Dictionary<string, int> onOffTimerSourceDictionaryCombined = InitOnOffTimerSourceDictionaryCombined();
        public static Dictionary<string, int> OnOffTimerSourceDictionaryCombined { get => onOffTimerSourceDictionaryCombined; set => onOffTimerSourceDictionaryCombined = value; }

        public static Dictionary<string, int> InitOnOffTimerSourceDictionaryCombined()
        {
            // Union of the timer-source tables plus SDI 53. As in the input-source union, the
            // literal HDMI1 and the GetString HDMI label both map to 33.
            var dict = new Dictionary<string, int>
            {
                { LanguageHelper.GetString("DVI"), 24 },
                { "HDMI1", 33 },
                { LanguageHelper.GetString("HDMI"), 33 },
                { LanguageHelper.GetString("HDMI2"), 35 },
                { "HDMI3", 49 },
                { "HDMI4", 51 },
                { DefaultOnOffTimerSource, 37 },
                { "SDI", 53 },
                { LanguageHelper.GetString("DTV"), 96 },
                { "Internal/USB", 98 },
                { LanguageHelper.GetString("Media"), 101 },
            }; ;
            return dict;
        }

        private static string defaultMailAlert = LanguageHelper.GetString("Off");
        public static string DefaultMailAlert => defaultMailAlert;

        /// <summary>
        /// Off comes from GetString at type initialization and On is literal; the codes are 0 and
        /// 1.
        /// </summary>
        private static readonly Dictionary<string, int> mailAlertDictionary = new Dictionary<string, int>
        {
            { DefaultMailAlert, 0 },
            { "On", 1 },
        };
        public static List<string> MailAlertOptions => MailAlertDictionary.Keys.ToList();
        public static Dictionary<string, int> MailAlertDictionary => mailAlertDictionary;

        private static string defaultLanguage = "English";
        public static string DefaultLanguage => defaultLanguage;

        /// <summary>
        /// Maps the one language name to its culture name, English to en-US. The value is text, not
        /// a code.
        /// </summary>
        private static readonly Dictionary<string, string> languageOptionsDictionary = new Dictionary<string, string>
        {
            { DefaultLanguage, "en-US" },
        };
        public static List<string> LanguageOptions => LanguageOptionsDictionary.Keys.ToList();
        public static Dictionary<string, string> LanguageOptionsDictionary => languageOptionsDictionary;
        
        private static bool defaultConnectionStatus = false;
        public static bool DefaultConnectionStatus => defaultConnectionStatus;

        /// <summary>
        /// Keyed by bool with both false and true present, so indexing with any bool succeeds:
        /// false gives Disconnected, true gives Connected.
        /// </summary>
        private static readonly Dictionary<bool, string> connectionStatusDictionary = new Dictionary<bool, string>
        {
            { DefaultConnectionStatus, "Disconnected" },
            { true, "Connected" },
        };
        public static Dictionary<bool, string> ConnectionStatusDictionary => connectionStatusDictionary;


        private static bool defaultMonitoringStatus = false;
        public static bool DefaultMonitoringStatus => defaultMonitoringStatus;

        /// <summary>
        /// false gives Not Available, true gives Available.
        /// </summary>
        private static readonly Dictionary<bool, string> monitoringStatusDictionary = new Dictionary<bool, string>
        {
            { DefaultMonitoringStatus, "Not Available" },
            { true, "Available" },
        };
        public static Dictionary<bool, string> MonitoringStatusDictionary => monitoringStatusDictionary;

        private static bool defaultHDBTSignalStatus = false;
        public static bool DefaultHDBTSignalStatus => defaultHDBTSignalStatus;

        /// <summary>
        /// false gives No Signal, true gives Signal is input.
        /// </summary>
        private static readonly Dictionary<bool, string> hdbtSignalStatusDictionary = new Dictionary<bool, string>
        {
            { DefaultHDBTSignalStatus, "No Signal" },
            { true, "Signal is input" },           
        };
        public static Dictionary<bool, string> HDBTSignalStatusDictionary => hdbtSignalStatusDictionary;

        private static bool defaultHDBT_ICStatus = false;
        public static bool DefaultHDBT_ICStatus => defaultHDBT_ICStatus;

        /// <summary>
        /// Here false gives Error and true gives Normal.
        /// </summary>
        private static readonly Dictionary<bool, string> hdbt_ICStatusDictionary = new Dictionary<bool, string>
        {
            { DefaultHDBT_ICStatus, "Error" },
            { true, "Normal" },
        };
        public static Dictionary<bool, string> HDBT_ICStatusDictionary => hdbt_ICStatusDictionary;

        private static string defaultLampError = "Normal";
        public static string DefaultLampError => defaultLampError;


        /// <summary>
        /// Normal is 0 and the error is 1, with N/A at 254 and NG at 255, the top of the byte
        /// range. The same 254/255 pair appears in the temperature, bright-sensor, no-sync and fan
        /// tables.
        /// </summary>
        private static readonly Dictionary<string, int> lampErrorDictionary = new Dictionary<string, int>
        {
            { DefaultLampError, 0 },
            { "Lamp Error", 1 },
            { "N/A", 254},
            { "NG", 255},
            
        };

        public static List<string> LampErrorOptions => LampErrorDictionary.Keys.ToList();
        public static Dictionary<string, int> LampErrorDictionary => lampErrorDictionary;

        private static string defaultTemperatureError = "Normal";
        public static string DefaultTemperatureError => defaultTemperatureError;

        /// <summary>
        /// Normal 0, Temperature Error 1, plus the shared N/A 254 and NG 255.
        /// </summary>
        private static readonly Dictionary<string, int> temperatureErrorDictionary = new Dictionary<string, int>
        {
            { DefaultTemperatureError, 0 },
            { "Temperature Error", 1 },
            { "N/A", 254},
            { "NG", 255},
        };
        public static List<string> TemperatureErrorOptions => TemperatureErrorDictionary.Keys.ToList();
        public static Dictionary<string, int> TemperatureErrorDictionary => temperatureErrorDictionary;


        private static string defaultBrightSensorError = "None";
        public static string DefaultBrightSensorError => defaultBrightSensorError;


        /// <summary>
        /// Unlike the other error tables, the default here is None at 0, and Normal is code 2.
        /// </summary>
        private static readonly Dictionary<string, int> brightSensorErrorDictionary = new Dictionary<string, int>
        {
            { DefaultBrightSensorError, 0 },
            { "Bright Sensor Error", 1 },
            { "Normal", 2 },
            { "N/A", 254},
            { "NG", 255},
        };
        public static List<string> BrightSensorErrorOptions => BrightSensorErrorDictionary.Keys.ToList();
        public static Dictionary<string, int> BrightSensorErrorDictionary => brightSensorErrorDictionary;


        private static string defaultNoSyncError = "Normal";
        public static string DefaultNoSyncError => defaultNoSyncError;

        /// <summary>
        /// Adds Not Available 2 and Not Connected 3 between the error code and the 254/255 pair.
        /// The literal Not Available is a different key from N/A.
        /// </summary>
        private static readonly Dictionary<string, int> noSyncErrorDictionary = new Dictionary<string, int>
        {
            { DefaultNoSyncError, 0 },
            { "Error No Sync", 1 },
            { "Not Available", 2},
            { "Not Connected", 3 },
            { "N/A", 254},
            { "NG", 255},

        };
        public static List<string> NoSyncErrorOptions => NoSyncErrorDictionary.Keys.ToList();
        public static Dictionary<string, int> NoSyncErrorDictionary => noSyncErrorDictionary;

        private static string defaultFanError = "Normal";
        public static string DefaultFanError => defaultFanError;


        /// <summary>
        /// Normal 0, Error 1, Not Supported 2, plus N/A 254 and NG 255.
        /// </summary>
        private static readonly Dictionary<string, int> fanErrorDictionary = new Dictionary<string, int>
        {
            { DefaultFanError, 0 },
            { "Error", 1 },
            { "Not Supported", 2},
            { "N/A", 254},
            { "NG", 255},
        };
        public static List<string> FanErrorOptions => FanErrorDictionary.Keys.ToList();
        public static Dictionary<string, int> FanErrorDictionary => fanErrorDictionary;


        /// <summary>
        /// Has no default. OK is 0, and the other states are negative: NG -1, N/A -2.
        /// </summary>
        private static readonly Dictionary<string, int> lightStatusSensorDictionary = new Dictionary<string, int>
        {
            { "OK", 0},
            { "NG", -1},
            { "N/A", -2},
        };

        public static Dictionary<string, int> LightStatusSensorDictionary => lightStatusSensorDictionary;


        /// <summary>
        /// The opposite sense to the light-status table: here NG is 0 and OK is 1, so code 0 reads
        /// differently in the two tables.
        /// </summary>
        private static readonly Dictionary<string, int> brightnessSensorOrEcoSensorStatusDictionary = new Dictionary<string, int>
        {
            { "NG", 0},
            { "OK", 1},
        };

        public static Dictionary<string, int> BrightnessSensorOrEcoSensorStatusDictionary => brightnessSensorOrEcoSensorStatusDictionary;
                
        private static string defaultAutoBrightInterval = "5 Levels";
        public static string DefaultAutoBrightInterval => defaultAutoBrightInterval;

        /// <summary>
        /// A single entry, 5 Levels at 0, so the Options list offers one choice.
        /// </summary>
        private static readonly Dictionary<string, int> autoBrightIntervalOptionsDictionary = new Dictionary<string, int>
        {
            { DefaultAutoBrightInterval, 0 },
        };
        public static List<string> AutoBrightIntervalOptions => AutoBrightIntervalOptionsDictionary.Keys.ToList();
        public static Dictionary<string, int> AutoBrightIntervalOptionsDictionary => autoBrightIntervalOptionsDictionary;

        private static string defaultOnOff = LanguageHelper.GetString("Off");
        public static string DefaultOnOff => defaultOnOff;

        /// <summary>
        /// Code-to-label direction: 0 gives Off, 1 gives On. onoffStringDictionary below holds the
        /// same pairs keyed the other way.
        /// </summary>
        private static readonly Dictionary<int, string> onoffDictionary = new Dictionary<int, string>
        {
            { 0, DefaultOnOff },
            { 1, LanguageHelper.GetString("On") },
        };
        public static Dictionary<int, string> OnOffDictionary => onoffDictionary;

        /// <summary>
        /// The inverse of onoffDictionary. Both are readonly and built from the same GetString
        /// calls at type initialization.
        /// </summary>
        private static readonly Dictionary<string, int> onoffStringDictionary = new Dictionary<string, int>
        {
            { DefaultOnOff, 0 },
           { LanguageHelper.GetString("On"), 1 },
        };
        public static Dictionary<string, int> OnOffStringDictionary => onoffStringDictionary;

        private static string defaultDigitalNRControl = LanguageHelper.GetString("Auto");
        public static string DefaultDigitalNRControl { get => defaultDigitalNRControl; set => defaultDigitalNRControl = value; }
        public static List<string> DigitalNRControlOptions => DigitalNRControlDictionary.Keys.ToList();
        private static Dictionary<string, int> digitalNRControlDictionary = InitDigitalNRControlDictionary();
        public static Dictionary<string, int> DigitalNRControlDictionary { get => digitalNRControlDictionary; set => digitalNRControlDictionary = value; }
        public static Dictionary<string, int> InitDigitalNRControlDictionary()
        {
            // Auto 0, Low 1, Medium 2, High 3, Custom 4.
            var dict = new Dictionary<string, int>
            {
                { DefaultDigitalNRControl, 0 },
                { LanguageHelper.GetString("Low"), 1 },
                { LanguageHelper.GetString("Medium"), 2 },
                { LanguageHelper.GetString("High"), 3 },
                { LanguageHelper.GetString("Custom"), 4 }
            };
            return dict;
        }
        public static List<string> DigitalNRControlT40Options => DigitalNRControlT40Dictionary.Keys.ToList();
        private static Dictionary<string, int> digitalNRControlT40Dictionary = InitDigitalNRControlT40Dictionary();
        public static Dictionary<string, int> DigitalNRControlT40Dictionary { get => digitalNRControlT40Dictionary; set => digitalNRControlT40Dictionary = value; }
        public static Dictionary<string, int> InitDigitalNRControlT40Dictionary()
        {
            // Only Auto 0 and Custom 4. These codes match the full table, so codes 1 to 3 are
            // simply absent here.
            var dict = new Dictionary<string, int>
            {
                { DefaultDigitalNRControl, 0 },
                { LanguageHelper.GetString("Custom"), 4 }
            };
            return dict;
        }

        private static string defaultNoiseReductionControl = LanguageHelper.GetString("Auto");
        public static string DefaultNoiseReductionControl { get => defaultNoiseReductionControl; set => defaultNoiseReductionControl = value; }
        public static List<string> NoiseReductionOptions => NoiseReductionDictionary.Keys.ToList();
        private static Dictionary<string, int> noiseReductionDictionary = InitNoiseReductionDictionary();
        public static Dictionary<string, int> NoiseReductionDictionary { get => noiseReductionDictionary; set => noiseReductionDictionary = value; }
        public static Dictionary<string, int> InitNoiseReductionDictionary()
        {
            // The same two entries and codes as the T40 digital NR table, with its own default
            // field.
            var dict = new Dictionary<string, int>
            {
                { DefaultNoiseReductionControl, 0 },
                { LanguageHelper.GetString("Custom"), 4 }
            };
            return dict;
        }

        private static string defaultGamut = LanguageHelper.GetString("Standard");
        public static string DefaultGamut { get => defaultGamut; set => defaultGamut = value; }
        public static List<string> GamutOptions => GamutDictionary.Keys.ToList();
        private static Dictionary<string, int> gamutDictionary = InitGamutDictionary();
        public static Dictionary<string, int> GamutDictionary { get => gamutDictionary; set => gamutDictionary = value; }
        public static Dictionary<string, int> InitGamutDictionary()
        {
            // Standard 0, Wide 1, Custom 2.
            var dict = new Dictionary<string, int>
            {
                { DefaultGamut, 0 },
                { LanguageHelper.GetString("Wide"), 1 },
                { LanguageHelper.GetString("Custom"), 2 },
            };
            return dict;
        }

        private static string defaultModelType = LanguageHelper.GetString("With Cabinet IP (UHD)");
        public static string DefaultModelType { get => defaultModelType; set => defaultModelType = value; }
        public static List<string> ModelTypeOptions => ModelTypeDictionary.Keys.ToList();
        private static Dictionary<string, ModelType> modelTypeDictionary = InitModelTypeDictionary();
        public static Dictionary<string, ModelType> ModelTypeDictionary { get => modelTypeDictionary; set => modelTypeDictionary = value; }
        public static Dictionary<string, ModelType> InitModelTypeDictionary()
        {
            // Maps labels to ModelType members, not integers. The default UHD label is the third
            // entry. The last three keys are literal, while the others go through GetString.
            var dict = new Dictionary<string, ModelType>
            {
                { LanguageHelper.GetString("With wo Cabinet IP (HD)"), ModelType.WithoutCabinetIP },
                { LanguageHelper.GetString("With Cabinet IP (FHD)"), ModelType.WithCabinetIPFHD },
                { DefaultModelType, ModelType.WithCabinetIPUHD },
                { LanguageHelper.GetString("With Cabinet IP (4K-PILLAR)"), ModelType.WithCabinetIP4KPILLAR },
                { LanguageHelper.GetString("With Cabinet IP (8K)"), ModelType.WithCabinetIP8K },
                { LanguageHelper.GetString("With Cabinet IP (8K-TWL)"), ModelType.WithCabinetIP8KTWL },
                { "All In One", ModelType.WithCabinetIPAllInOne },
                { "With Cabinet IP (4K-Outdoor)", ModelType.WithCabinetIP4KOutdoor },
                { "With Cabinet IP (4K-Outdoor-Fascia)", ModelType.WithCabinetIP4KOutdoorFascia },

            };
            return dict;
        }

        private static string defaultPathType = "Forward";
        public static string DefaultPathType { get => defaultPathType; set => defaultPathType = value; }
        public static List<string> PathTypeOptions => PathTypeDictionary.Keys.ToList();
        private static Dictionary<string, int> pathTypeDictionary = InitPathTypeDictionary();
        public static Dictionary<string, int> PathTypeDictionary { get => pathTypeDictionary; set => pathTypeDictionary = value; }
        public static Dictionary<string, int> InitPathTypeDictionary()
        {
            // Literal labels Forward 0, Reverse 1, Hybrid 2; ReInitCombosDictionary does not
            // rebuild this table.
            var dict = new Dictionary<string, int>
            {
                { DefaultPathType, 0 },
                { "Reverse", 1 },
                { "Hybrid", 2 },
            };
            return dict;
        }

        /// <summary>
        /// A new two-item list on each read with no backing dictionary, so the chosen item has to
        /// be converted by its text or position elsewhere.
        /// </summary>
        public static List<string> IGOrderOptions => new List<string> { LanguageHelper.GetString("Off"), LanguageHelper.GetString("On") };

        /// <summary>
        /// A fixed list of four strings, three digits and one WxH size, also without a code table.
        /// </summary>
        public static List<string> IGResolutionOptions => new List<string> { "0", "1", "2", "960x540" };

        public static List<string> PathTypeOptionsCG => PathTypeDictionaryCG.Keys.ToList();
        private static Dictionary<string, int> pathTypeDictionaryCG = InitPathTypeDictionaryCG();
        public static Dictionary<string, int> PathTypeDictionaryCG { get => pathTypeDictionaryCG; set => pathTypeDictionaryCG = value; }
        public static Dictionary<string, int> InitPathTypeDictionaryCG()
        {
            // Forward 0 and Reverse 1 only: the full path table's codes without Hybrid.
            var dict = new Dictionary<string, int>
            {
                { DefaultPathType, 0 },
                { "Reverse", 1 },
            };
            return dict;
        }

        private static string defaultOutputResolution = LanguageHelper.GetString("Auto");
        public static string DefaultOutputResolution { get => defaultOutputResolution; set => defaultOutputResolution = value; }
        public static List<string> OutputResolutionOptions => OutputResolutionDictionary.Keys.ToList();
        private static Dictionary<string, int> outputResolutionDictionary = InitOutputResolutionDictionary();
        public static Dictionary<string, int> OutputResolutionDictionary { get => outputResolutionDictionary; set => outputResolutionDictionary = value; }
        public static Dictionary<string, int> InitOutputResolutionDictionary()
        {
            // Auto 0, Individual 1.
            var dict = new Dictionary<string, int>
            {
                { DefaultOutputResolution, 0 },
                { LanguageHelper.GetString("Individual"), 1 }

            };
            return dict;
        }

        private static string defaultOutputResolutionTizen60 = LanguageHelper.GetString("Selected Panel");
        public static string DefaultOutputResolutionTizen60 { get => defaultOutputResolutionTizen60; set => defaultOutputResolutionTizen60 = value; }
        public static List<string> OutputResolutionOptionsTizen60 => OutputResolutionDictionaryTizen60.Keys.ToList();
        private static Dictionary<string, int> outputResolutionDictionaryTizen60 = InitOutputResolutionDictionaryTizen60();
        public static Dictionary<string, int> OutputResolutionDictionaryTizen60 { get => outputResolutionDictionaryTizen60; set => outputResolutionDictionaryTizen60 = value; }
        public static Dictionary<string, int> InitOutputResolutionDictionaryTizen60()
        {
            // Selected Panel 1, All Panels 2; this table has no code 0.
            var dict = new Dictionary<string, int>
            {
                { DefaultOutputResolutionTizen60, 1 },
                { LanguageHelper.GetString("All Panels"), 2 }
            };
            return dict;
        }

        private static Dictionary<string, int> outputResolutionDictionaryCombined = InitOutputResolutionDictionaryCombined();
        public static Dictionary<string, int> OutputResolutionDictionaryCombined { get => outputResolutionDictionaryCombined; set => outputResolutionDictionaryCombined = value; }
        public static Dictionary<string, int> InitOutputResolutionDictionaryCombined()
        {
            // Union of both output-resolution tables. Individual and Selected Panel both map to 1,
            // so code 1 does not identify a single label.
            var dict = new Dictionary<string, int>
            {
                { DefaultOutputResolution, 0 },
                { LanguageHelper.GetString("Individual"), 1 },
                { DefaultOutputResolutionTizen60, 1 },
                { LanguageHelper.GetString("All Panels"), 2 }
            };
            return dict;
        }

        private static string defaultLEDPictureSize = LanguageHelper.GetString("Follow Screen Size");
        public static string DefaultLEDPictureSize { get => defaultLEDPictureSize; set => defaultLEDPictureSize = value; }

        public static List<string> LEDPictureSizeOptions => LEDPictureSizeDictionary.Keys.ToList();

        private static Dictionary<string, int> ledPictureSizeDictionary = InitLEDPictureSizeDictionary();
        public static Dictionary<string, int> LEDPictureSizeDictionary { get => ledPictureSizeDictionary; set => ledPictureSizeDictionary = value; }
        public static Dictionary<string, int> InitLEDPictureSizeDictionary()
        {
            // Follow Screen Size 0, Vertical Wall Mode 1.
            var dict = new Dictionary<string, int>
            {
                { DefaultLEDPictureSize, 0 },
                { LanguageHelper.GetString("Vertical Wall Mode"), 1 }
            };
            return dict;
        }

        private static string defaultOrientation = "Landscape";
        public static string DefaultOrientation { get => defaultOrientation; set => defaultOrientation = value; }
        public static List<string> OrientationOptions => OrientationDictionary.Keys.ToList();
        private static Dictionary<string, int> orientationDictionary = InitOrientationDictionary();
        public static Dictionary<string, int> OrientationDictionary { get => orientationDictionary; set => orientationDictionary = value; }
        public static Dictionary<string, int> InitOrientationDictionary()
        {
            // Literal Landscape 0 and Portrait 1; not rebuilt on a language change.
            var dict = new Dictionary<string, int>
            {
                { DefaultOrientation, 0 },
                { "Portrait", 1 }
            };
            return dict;
        }

        private static string defaultSSL = LanguageHelper.GetString("On");
        public static string DefaultSSL { get => defaultSSL; set => defaultSSL = value; }
        public static List<string> SSLOptions => SSLDictionary.Keys.ToList();
        private static Dictionary<string, int> sslDictionary = InitSSLDictionary();
        public static Dictionary<string, int> SSLDictionary { get => sslDictionary; set => sslDictionary = value; }
        public static Dictionary<string, int> InitSSLDictionary()
        {
            // The default On is 0 and Force is 1, so code 0 here means on.
            var dict = new Dictionary<string, int>
            {
                { DefaultSSL, 0 },
                { LanguageHelper.GetString("Force"), 1 },
            };
            return dict;
        }

        private static string defaultLEDFitToScreen = LanguageHelper.GetString("Off");
        public static string DefaultLEDFitToScreen => defaultLEDFitToScreen;

        /// <summary>
        /// Off 0 and On 1, fixed at type initialization.
        /// </summary>
        private static readonly Dictionary<string, int> ledFitToScreenDictionary = new Dictionary<string, int>
        {
            { DefaultLEDFitToScreen, 0 },
            { LanguageHelper.GetString("On"), 1 },
        };
        public static List<string> LEDFitToScreenOptions => LEDFitToScreenDictionary.Keys.ToList();
        public static Dictionary<string, int> LEDFitToScreenDictionary => ledFitToScreenDictionary;


        private static string defaultScanningRate = LanguageHelper.GetString("High");
        public static string DefaultScanningRate { get => defaultScanningRate; set => defaultScanningRate = value; }
        public static List<string> ScanningRateOptions => ScanningRateDictionary.Keys.ToList();
        private static Dictionary<string, int> scanningRateDictionary = InitScanningRateDictionary();
        public static Dictionary<string, int> ScanningRateDictionary { get => scanningRateDictionary; set => scanningRateDictionary = value; }
        public static Dictionary<string, int> InitScanningRateDictionary()
        {
            // Low 0 is added before the default High 1, so the default is not the first key added.
            var dict = new Dictionary<string, int>
            {
                { LanguageHelper.GetString("Low"), 0 },
                { DefaultScanningRate, 1 }
            };
            return dict;
        }

        private static string defaultDitherPattern = LanguageHelper.GetString("Off");
        public static string DefaultDitherPattern { get => defaultDitherPattern; set => defaultDitherPattern = value; }
        public static List<string> DitherPatternOptions => DitherPatternDictionary.Keys.ToList();
        private static Dictionary<string, int> ditherPatternDictionary = InitDitherPatternDictionary();
        public static Dictionary<string, int> DitherPatternDictionary { get => ditherPatternDictionary; set => ditherPatternDictionary = value; }
        public static Dictionary<string, int> InitDitherPatternDictionary()
        {
            // Codes run the other way from most on/off tables: Off is 1 and On is 0.
            var dict = new Dictionary<string, int>
            {
                { DefaultDitherPattern, 1 },
                { LanguageHelper.GetString("On"), 0 }
            };
            return dict;
        }

        private static string defaultFrameRateMultiplication = "Default";
        public static string DefaultFrameRateMultiplication { get => defaultFrameRateMultiplication; set => defaultFrameRateMultiplication = value; }
        public static List<string> FrameRateMultiplicationOptions => FrameRateMultiplicationDictionary.Keys.ToList();
        private static Dictionary<string, int> frameRateMultiplicationDictionary = InitFrameRateMultiplicationDictionary();
        public static Dictionary<string, int> FrameRateMultiplicationDictionary { get => frameRateMultiplicationDictionary; set => frameRateMultiplicationDictionary = value; }
        public static Dictionary<string, int> InitFrameRateMultiplicationDictionary()
        {
            // The code equals the multiplier: Default is 1, then x2 to x5 give 2 to 5.
            var dict = new Dictionary<string, int>
            {
                { DefaultFrameRateMultiplication, 1 },
                {"x2",2 },
                {"x3",3},
                {"x4",4},
                {"x5",5}
            };
            return dict;
        }


        public static List<string> FrameRateMultiplicationOptionsCabinet => FrameRateMultiplicationDictionaryCabinet.Keys.ToList();
        private static Dictionary<string, int> frameRateMultiplicationDictionaryCabinet = InitFrameRateMultiplicationDictionaryCabinet();
        public static Dictionary<string, int> FrameRateMultiplicationDictionaryCabinet { get => frameRateMultiplicationDictionaryCabinet; set => frameRateMultiplicationDictionaryCabinet = value; }
        public static Dictionary<string, int> InitFrameRateMultiplicationDictionaryCabinet()
        {
            // The same scheme extended to x16; for example, x12 gives 12.
            var dict = new Dictionary<string, int>
            {
                { DefaultFrameRateMultiplication, 1 },
                {"x2",2 },
                {"x3",3},
                {"x4",4},
                {"x5",5},
                {"x6",6},
                {"x7",7},
                {"x8",8},
                {"x9",9},
                {"x10",10},
                {"x11",11},
                {"x12",12},
                {"x13",13},
                {"x14",14},
                {"x15",15},
                {"x16",16}
            };
            return dict;
        }

        /// <summary>
        /// Readonly and built once. Its default key is a const, so field order does not matter for
        /// it, and ReInitCombosDictionary leaves it alone.
        /// </summary>
        private static readonly Dictionary<string, int> fpgaScanOrderDictionary = InitFPGAScanOrderDictionary();

        public static string DefaultFPGAScanOrder => defaultFPGAScanOrder;

        public static List<string> FPGAScanOrderOptions => FPGAScanOrderDictionary.Keys.ToList();
        public static Dictionary<string, int> InitFPGAScanOrderDictionary()
        {
            // Sequential 0 and Double 1, then 3 Times to 5 Times as 2 to 4, one less than the
            // repeat count.
            var dict = new Dictionary<string, int>
            {
                { DefaultFPGAScanOrder, 0 },
                { "Double", 1 },
                { "3 Times", 2 },
                { "4 Times", 3 },
                { "5 Times", 4 },
            };
            return dict;
        }

        public static Dictionary<string, int> FPGAScanOrderDictionary => fpgaScanOrderDictionary;


        private static string defaultSMPS = "Normal";
        public static string DefaultSMPS { get => defaultSMPS; set => defaultSMPS = value; }
        public static List<string> SMPSOptions => SMPSDictionary.Keys.ToList();
        private static Dictionary<string, int> smpsDictionary = InitSMPSDictionary();
        public static Dictionary<string, int> SMPSDictionary { get => smpsDictionary; set => smpsDictionary = value; }
        public static Dictionary<string, int> InitSMPSDictionary()
        {
            // Normal 0, Fail 1.
            var dict = new Dictionary<string, int>
            {
                { DefaultSMPS, 0 },
                { "Fail", 1 }
            };
            return dict;
        }

        private static string defaultDRE = LanguageHelper.GetString("Off");
        public static string DefaultDRE => defaultDRE;

        /// <summary>
        /// Off 0 comes from GetString; Low 1, Medium 2 and High 3 are literal.
        /// </summary>
        private static readonly Dictionary<string, int> dreDictionary = new Dictionary<string, int>
        {
            { DefaultDRE, 0 },
            { "Low", 1 },
            { "Medium", 2 },
            { "High", 3 },
        };
        public static List<string> DREOptions => DREDictionary.Keys.ToList();
        public static Dictionary<string, int> DREDictionary => dreDictionary;


        /// <summary>
        /// Url Launcher and Install from USB Device share code 1, so the code alone does not say
        /// which one was picked.
        /// </summary>
        private static readonly Dictionary<string, int> playViaModeDictionary = new Dictionary<string, int>
        {
            { DefaultPlayViaMode, 0 },
            { "Url Launcher", 1 },
            { "Install from USB Device", 1 },
        };
        public static string DefaultPlayViaMode => defaultPlayViaMode;
        public static List<string> PlayViaModeOptions => playViaModeDictionary.Keys.ToList();
        public static Dictionary<string, int> PlayViaModeDictionary => playViaModeDictionary;

        private static string defaultGenLock = LanguageHelper.GetString("Off");
        public static string DefaultGenLock => defaultGenLock;

        /// <summary>
        /// Off 0, On 1.
        /// </summary>
        private static readonly Dictionary<string, int> genLockDictionary = new Dictionary<string, int>
        {
            { DefaultGenLock, 0 },
            { LanguageHelper.GetString("On"), 1 },
        };
        public static List<string> GenLockOptions => GenLockDictionary.Keys.ToList();
        public static Dictionary<string, int> GenLockDictionary => genLockDictionary;



        private static string defaultSyncMultiplier = "x1";
        public static string DefaultSyncMultiplier { get => defaultSyncMultiplier; set => defaultSyncMultiplier = value; }
        public static List<string> SyncMultiplierOptions => SyncMultiplierDictionary.Keys.ToList();
        private static Dictionary<string, int> syncMultiplierDictionary = InitSyncMultiplierOptionsDictionary();
        public static Dictionary<string, int> SyncMultiplierDictionary { get => syncMultiplierDictionary; set => syncMultiplierDictionary = value; }
        
        public static Dictionary<string, int> InitSyncMultiplierOptionsDictionary()
        {
            // x1 (the default) to x10 map to 1 to 10; the code equals the multiplier.
            var dict = new Dictionary<string, int>
            {
                { DefaultSyncMultiplier, 1 },
                {"x2",2 },
                {"x3",3},
                {"x4",4},
                {"x5",5},
                {"x6",6},
                {"x7",7},
                {"x8",8},
                {"x9",9},
                {"x10",10}
            };
            return dict;
        }

        private static string defaultDimmingMode = LanguageHelper.GetString("Enterprise");
        public static string DefaultDimmingMode => defaultDimmingMode;
 
        /// <summary>
        /// The default Enterprise is code 1 and Personal is 0. Reference1 is 2, Entertainment 3,
        /// and User1 255, set apart from the 0-to-3 run.
        /// </summary>
        private static readonly Dictionary<string, int> dimmingOptionsDictionary = new Dictionary<string, int>
        {
            { LanguageHelper.GetString("Personal"), 0 },
            { LanguageHelper.GetString("Enterprise"), 1 },
            { LanguageHelper.GetString("Reference1"), 2 },
            {  LanguageHelper.GetString("Entertainment"), 3 },
            { LanguageHelper.GetString("User1"), 255 },
        };
        public static List<string> DimmingOptions => dimmingOptionsDictionary.Keys.ToList();
        public static Dictionary<string, int> DimmingOptionsDictionary => dimmingOptionsDictionary;

        private static string defaultScreenOffScheduling = LanguageHelper.GetString("Disable");
        public static string DefaultScreenOffScheduling => defaultScreenOffScheduling;
        public static List<string> ScreenOffSchedulingOptions => screenOffSchedulingDictionary.Keys.ToList();

        private static Dictionary<string, int> screenOffSchedulingDictionary = InitScreenOffSchedulingDictionary();
        public static Dictionary<string, int> ScreenOffSchedulingDictionary { get => screenOffSchedulingDictionary; set => screenOffSchedulingDictionary = value; }
        public static Dictionary<string, int> InitScreenOffSchedulingDictionary()
        {
            // Disable 0, Enable 1. The table is rebuilt by ReInitCombosDictionary right after it
            // resets defaultScreenOffScheduling.
            var dict = new Dictionary<string, int>
            {
                { DefaultScreenOffScheduling, 0 },
                { LanguageHelper.GetString("Enable"), 1 }
            };
            return dict;
        }

        /// <summary>
        /// A public static field, not a property, so any code can reassign it or change its
        /// entries. Off is 0, the four directions are 1 to 4, and the four diagonals are 5 to 8.
        /// </summary>
        public static Dictionary<string, int> OverlapMode = new Dictionary<string, int>
        {
            { "Off", 0 },
            { "Up", 1 },
            { "Down", 2 },
            { "Right", 3 },
            { "Left", 4 },
            { "Up Right", 5 },
            { "Down Right", 6 },
            { "Up Left", 7 },
            { "Down Left", 8 }
        };

        /// <summary>
        /// An auto-property with a private setter, so only this class could replace it. Codes start
        /// at 1, and there is no 0 or default entry.
        /// </summary>
        public static Dictionary<string, int> PentileEdgeEnhancement {  get; private set; } = new Dictionary<string, int>
        {
            { "Low", 1 },
            { "Medium" ,2 },
            { "High" ,3 },
        };

        /// <summary>
        /// A new list from the current keys on each read, with Low, Medium and High in the order
        /// they were added.
        /// </summary>
        public static List<string> PentileEdgeEnhancementOptions => PentileEdgeEnhancement.Keys.ToList();
    }
}
