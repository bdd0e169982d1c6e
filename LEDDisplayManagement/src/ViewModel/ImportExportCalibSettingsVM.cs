/*
 * Parses a tagged calibration text file into one integer row list per section kind, lets the user
 * confirm which correction kinds to apply, then writes those rows to the matching connected
 * cabinets on a background worker. The reverse path reads each cabinet's data from the device and
 * writes one such file per cabinet group. ImportCalibrationData checks the whole file on the UI
 * thread before anything is sent, and hands nine row lists, in a fixed order, to
 * bgworker_ImportBackgroundWorker_DoWork, which unpacks them by position. Five of the checkbox
 * properties are preset from the first CC flag of their kind during parsing, and the worker reads
 * them to decide which kinds to send. Import and export share the progressBar field and only start
 * when it is null, so a new run begins only after the previous completion handler has closed and
 * cleared it; export uses progressBarCount to close the bar once its last worker completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDWorkflowCLIWrapper;
using Application = System.Windows.Application;
using ProgressBar = LEDDisplayManagement.Dialogs.ProgressBar;

namespace LEDDisplayManagement.ViewModel
{
    /// <summary>
    /// Used as the view model for both directions. The import options dialog is constructed with
    /// this instance, and the worker thread reads the correction flags from the same object after
    /// the dialog closes. Each checkbox property therefore carries state from parsing, through the
    /// dialog and into the device writes, so its value must not be reset between those steps.
    /// </summary>
    public class ImportExportCalibSettingsVM : INotifyPropertyChanged
    {
        #region Private Variables
        /// <summary>
        /// Created only when it is null, by either import or export. Whichever completion handler
        /// ends the run closes it and sets it back to null, and that reset is what allows the next
        /// import or export to start.
        /// </summary>
        ProgressBar progressBar = null;
        /// <summary>
        /// Number of export workers still running. Every started worker adds one, every completion
        /// subtracts one, and the bar closes when the count reaches zero or less. No other code in
        /// this class changes it, so it relies on every started worker raising its completion
        /// event.
        /// </summary>
        int progressBarCount = 0;
        #region Checkbox options default
        /// <summary>
        /// The parser sets this to true when the first CC flag it reads for a kind is 0. While it
        /// is true, switching a correction kind on asks the user to confirm first. A Yes answer
        /// clears it, so the question is asked at most once until the parser sets it again.
        /// </summary>
        private bool showWarningMessage;
        /// <summary>
        /// Each ...Initialized flag records that the parser has already taken this kind's default
        /// from a CC value. The flags are never cleared in this class, so later headers, and later
        /// imports through the same instance, leave the checkbox as the first header or the user
        /// set it.
        /// </summary>
        private bool cabinetCalibrationInitialized = false;
        /// <summary>
        /// The parser writes this backing field directly, so the confirmation popup in the setter
        /// does not appear while the file is read. The CabinetCalibration property exposes it, and
        /// the worker reads that property to decide whether cabinet rows are sent.
        /// </summary>
        private bool cabinetCalibration = false;
        private bool moduleCalibrationInitialized = false;
        private bool moduleCalibration = false;
        private bool edgeCorrectionInitialized = false;
        private bool edgeCorrection = false;
        private bool blockCalibrationInitialized = false;
        private bool blockCalibration = false;
        private bool gradationCalibrationInitialized = false;
        private bool gradationCalibration = false;
        /// <summary>
        /// Follows the same pattern as the other pairs, but the parser never sets either of these
        /// fields, because it does not read the lines inside a factory section.
        /// </summary>
        private bool factoryCabinetCalibrationInitialized = false;
        private bool factoryCabinetCalibration = false;
        #endregion
        #endregion

        /// <summary>
        /// A plain property with no change notification. ShowWarningMessagePopup reads it, and it
        /// is set by the parser and cleared by a confirmed popup.
        /// </summary>
        public bool ShowWarningMessage
        {
            get { return showWarningMessage; }
            set { showWarningMessage = value; }
        }

        /// <summary>
        /// The setter stores the value and raises PropertyChanged only when the value actually
        /// changes and ShowWarningMessagePopup allows it. Turning the flag off never prompts.
        /// Turning it on may prompt, and a No answer leaves the field unchanged and raises no
        /// notification.
        /// </summary>
        public bool CabinetCalibration
        {
            get { return cabinetCalibration; }

            set
            {
                // The inequality test runs first, so setting the same value again never opens the
                // popup; && stops before the popup call when nothing would change.
                if (cabinetCalibration != value && ShowWarningMessagePopup(value))
                {
                    cabinetCalibration = value;
                    NotifyPropertyChanged("CabinetCalibration");
                }
            }
        }

        /// <summary>
        /// Controls both the module RGB list and the module RGB peak list in the worker. Which of
        /// the two is actually sent depends on the peaking state read from the device, not on this
        /// flag.
        /// </summary>
        public bool ModuleCalibration
        {
            get { return moduleCalibration; }
            set
            {
                if (moduleCalibration != value && ShowWarningMessagePopup(value))
                {
                    moduleCalibration = value;
                    NotifyPropertyChanged("ModuleCalibration");
                }
            }
        }

        /// <summary>
        /// Controls the module edge list. The worker sends it only to cabinets that report
        /// ModuleECSupported, whatever the peaking state.
        /// </summary>
        public bool EdgeCorrection
        {
            get { return edgeCorrection; }
            set
            {
                if (edgeCorrection != value && ShowWarningMessagePopup(value))
                {
                    edgeCorrection = value;
                    NotifyPropertyChanged("EdgeCorrection");
                }
            }
        }

        /// <summary>
        /// Controls both the high and the low block lists in the worker. IsOkEnabled counts it;
        /// it takes no part in IsSelectAllChecked, so the All toggle does not reflect it.
        /// </summary>
        public bool BlockCalibration
        {
            get { return blockCalibration; }
            set
            {
                if (blockCalibration != value && ShowWarningMessagePopup(value))
                {
                    blockCalibration = value;
                    NotifyPropertyChanged("BlockCalibration");
                }
            }
        }

        /// <summary>
        /// Controls both gradation lists. The worker sends the plain list when the device's peaking
        /// state is off and the peak list when it is on, never both.
        /// </summary>
        public bool GradationCalibration
        {
            get { return gradationCalibration; }
            set
            {
                if (gradationCalibration != value && ShowWarningMessagePopup(value))
                {
                    gradationCalibration = value;
                    NotifyPropertyChanged("GradationCalibration");
                }
            }
        }

        /// <summary>
        /// Follows the same confirm-on-enable rule as the other checkboxes, but the import worker
        /// never reads it.
        /// </summary>
        public bool FactoryCabinetCalibration
        {
            get { return factoryCabinetCalibration; }
            set
            {
                if (factoryCabinetCalibration != value && ShowWarningMessagePopup(value))
                {
                    factoryCabinetCalibration = value;
                    NotifyPropertyChanged("FactoryCabinetCalibration");
                }
            }
        }

        /// <summary>
        /// The getter combines only Cabinet, Module, Edge and Gradation; BlockCalibration and
        /// FactoryCabinetCalibration are left out. Unchecking never prompts. Checking prompts once
        /// here, and a Yes clears ShowWarningMessage, so the four setters below do not prompt
        /// again. A No leaves all four flags untouched and raises no notification.
        /// </summary>
        public bool IsSelectAllChecked
        {
            get { return CabinetCalibration && ModuleCalibration && EdgeCorrection && GradationCalibration; }
            set
            {
                if (value == false || ShowWarningMessagePopup(value))
                {
                    // A chained assignment passes the same value to each setter from right to
                    // left, beginning with GradationCalibration. Each setter notifies only its own
                    // property, so IsOkEnabled is not refreshed by this line.
                    CabinetCalibration = ModuleCalibration = EdgeCorrection = GradationCalibration = value;
                    NotifyPropertyChanged("IsSelectAllChecked");
                }
            }
        }

        /// <summary>
        /// True when at least one of the four kinds counted by IsSelectAllChecked, or
        /// BlockCalibration, is on. It has no notification of its own apart from UpdateUI, so
        /// anything bound to it does not follow checkbox changes until UpdateUI is called.
        /// </summary>
        public bool IsOkEnabled { get { return CabinetCalibration || ModuleCalibration || EdgeCorrection || BlockCalibration || GradationCalibration; } }

        // parse opened file and store at variables
        public void ImportCalibrationData()
        {
            // Runs entirely on the UI thread up to the worker start. It reads the file, checks it
            // in one pass, and at the first bad line shows the invalid-file message and returns,
            // so nothing is sent for a partly bad file. Exceptions from reading the file or from
            // int.Parse end in the catch at the end of the method with the same message.
            try
            {
                // Both offered extensions are read the same way, as the tagged text format. A .csv
                // name does not change how lines or values are parsed.
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Filter = "Files (*.txt, *.csv)|*.txt; *.csv";
                if (fileDialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(fileDialog.FileName))
                {
                    // Trim removes leading and trailing whitespace, including the newline after
                    // the last end tag. Without it, the empty piece after the final newline would
                    // reach the loop as a blank line outside any section, which is rejected.
                    string text = File.ReadAllText(fileDialog.FileName).Trim();
                    // One list per section kind. Each entry is one parsed line, either a header
                    // row (zone, cabinet and, for block kinds, module) or a data row. The lists
                    // keep file order, so the worker can walk them with a running index that
                    // alternates between headers and their rows.
                    List<List<int>> inputDataBlockRGBHigh = new List<List<int>>();
                    List<List<int>> inputDataBlockRGBLow = new List<List<int>>();
                    List<List<int>> inputDataBlockGradation = new List<List<int>>();
                    List<List<int>> inputDataBlockGradationPeak = new List<List<int>>();
                    List<List<int>> inputDataModuleRGB = new List<List<int>>();
                    List<List<int>> inputDataModuleRGBPeak = new List<List<int>>();
                    List<List<int>> inputDataModuleEdge = new List<List<int>>();
                    List<List<int>> inputDataCabinetRGB = new List<List<int>>();
                    List<List<int>> inputDataCabinetRGBPeak = new List<List<int>>();

                    // indexLineOfRGBType counts the lines already read in the open section, and
                    // totalLineOfRGBType is the number of lines the section should hold once the
                    // current group is complete. When the two are equal, the next line either
                    // starts a group or extends the current one. Both are reset to 0 at every tag.
                    int indexLineOfRGBType = 0;
                    // Marks that the next line must be a group header. It starts true, is set
                    // again at each group start, and is cleared after every accepted line.
                    bool isBoundaryLine = true;
                    int totalLineOfRGBType = 0;
                    // At most one of these section flags is true at a time. Start tags require all
                    // of them to be false, and end tags require only their own flag to be true.
                    bool isBlockRGBHigh = false;
                    bool isBlockRGBLow = false;
                    bool isBlockGradationRGB = false;
                    bool isBlockGradationRGBPeak = false;
                    bool isModuleRGB = false;
                    bool isModuleRGBPeak = false;
                    bool isModuleEdge = false;
                    bool isCabinetRGB = false;
                    bool isCabinetRGBPeak = false;
                    bool isFactoryCabinetRGB = false;

                    // Splitting on '\n' and trimming each piece handles both \n and \r\n line
                    // endings, because Trim removes the trailing '\r'. Leading indentation on a
                    // line is removed as well.
                    foreach (string line in text.Split('\n'))
                    {
                        string newLine = line.Trim();

                        // A tag is recognised only when it stands alone on its line and is spelled
                        // exactly as in supportedTags, case included. Any other line is treated as
                        // section content, so a mistyped tag inside a section fails later as an
                        // unparsable value.
                        if (supportedTags.Contains(newLine))
                        {
                            // validate tags
                            // start tags
                            if (newLine == tagBlockRGBHighStart &&
                                !isBlockRGBHigh &&
                                !isBlockRGBLow &&
                                !isBlockGradationRGB &&
                                !isBlockGradationRGBPeak &&
                                !isModuleRGB &&
                                !isModuleRGBPeak &&
                                !isModuleEdge &&
                                !isCabinetRGB &&
                                !isCabinetRGBPeak &&
                                !isFactoryCabinetRGB)
                            {
                                // A start tag is accepted only when no section is open, so
                                // sections cannot nest. The same kind may appear again later in
                                // the file, and its lines are appended to the same list.
                                isBlockRGBHigh = true;
                            }
                            else if (newLine == tagBlockRGBLowStart &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB)
                            {
                                // The low block section has the same layout and checks as the high
                                // one but fills inputDataBlockRGBLow.
                                isBlockRGBLow = true;
                            }
                            else if (newLine == tagBlockGradationStart &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB)
                            {
                                // Gradation and gradation peak sections fill separate lists but
                                // share one CC default, set by whichever of the two headers is
                                // read first.
                                isBlockGradationRGB = true;
                            }
                            else if (newLine == tagBlockGradationPeakStart &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB)
                            {
                                isBlockGradationRGBPeak = true;
                            }
                            else if (newLine == tagModuleRGBStart &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB)
                            {
                                // Module RGB sections use one header per cabinet rather than one
                                // per module, unlike the block and gradation kinds.
                                isModuleRGB = true;
                            }
                            else if (newLine == tagModuleRGBPeakStart &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB)
                            {
                                // Module RGB peak lines go to their own list, and the worker uses
                                // that list only while the device's peaking state is on.
                                isModuleRGBPeak = true;
                            }
                            else if (newLine == tagModuleEdgeStart &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB)
                            {
                                // Module edge sections follow the module RGB layout, but each of
                                // their data rows holds four values instead of nine.
                                isModuleEdge = true;
                            }
                            else if (newLine == tagCabinetRGBStart &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB)
                            {
                                // Cabinet sections hold exactly one data row per header.
                                isCabinetRGB = true;
                            }
                            else if (newLine == tagCabinetRGBPeakStart &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB)
                            {
                                // Cabinet peak sections mirror the plain cabinet section and share
                                // its CC default.
                                isCabinetRGBPeak = true;
                            }
                            else if (newLine == tagFactoryCabinetRGBStart &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB)
                            {
                                // Inside a factory section every line is accepted without being
                                // read, so its content is never checked or stored.
                                isFactoryCabinetRGB = true;
                            }
                            // end tags
                            else if (newLine == tagBlockRGBHighEnd &&
                                     isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB &&
                                     indexLineOfRGBType == totalLineOfRGBType)
                            {
                                // An end tag closes its section only when the last group is
                                // complete. For example, a block section that ends after a header
                                // and 11 of its 12 rows has index 12 against a total of 13, so the
                                // end tag is rejected as invalid.
                                isBlockRGBHigh = false;
                            }
                            else if (newLine == tagBlockRGBLowEnd &&
                                     !isBlockRGBHigh &&
                                     isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB &&
                                     indexLineOfRGBType == totalLineOfRGBType)
                            {
                                // An end tag for a section other than the open one falls through
                                // every branch to the invalid-file message.
                                isBlockRGBLow = false;
                            }
                            else if (newLine == tagBlockGradationEnd &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB &&
                                     indexLineOfRGBType == totalLineOfRGBType)
                            {
                                isBlockGradationRGB = false;
                            }
                            else if (newLine == tagBlockGradationPeakEnd &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB &&
                                     indexLineOfRGBType == totalLineOfRGBType)
                            {
                                isBlockGradationRGBPeak = false;
                            }
                            else if (newLine == tagModuleRGBEnd &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB &&
                                     indexLineOfRGBType == totalLineOfRGBType)
                            {
                                // For module sections the expected total grows by one for each
                                // extra data row, so after the last row the index and the total
                                // are equal and the end tag is accepted.
                                isModuleRGB = false;
                            }
                            else if (newLine == tagModuleRGBPeakEnd &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB &&
                                     indexLineOfRGBType == totalLineOfRGBType)
                            {
                                isModuleRGBPeak = false;
                            }
                            else if (newLine == tagModuleEdgeEnd &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB &&
                                     indexLineOfRGBType == totalLineOfRGBType)
                            {
                                isModuleEdge = false;
                            }
                            else if (newLine == tagCabinetRGBEnd &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB &&
                                     indexLineOfRGBType == totalLineOfRGBType)
                            {
                                isCabinetRGB = false;
                            }
                            else if (newLine == tagCabinetRGBPeakEnd &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     isCabinetRGBPeak &&
                                     !isFactoryCabinetRGB &&
                                     indexLineOfRGBType == totalLineOfRGBType)
                            {
                                isCabinetRGBPeak = false;
                            }
                            else if (newLine == tagFactoryCabinetRGBEnd &&
                                     !isBlockRGBHigh &&
                                     !isBlockRGBLow &&
                                     !isBlockGradationRGB &&
                                     !isBlockGradationRGBPeak &&
                                     !isModuleRGB &&
                                     !isModuleRGBPeak &&
                                     !isModuleEdge &&
                                     !isCabinetRGB &&
                                     !isCabinetRGBPeak &&
                                     isFactoryCabinetRGB &&
                                     indexLineOfRGBType == totalLineOfRGBType)
                            {
                                // The factory end tag always passes the count test, because both
                                // counters stay at 0 inside that section.
                                isFactoryCabinetRGB = false;
                            }
                            else
                            {
                                // Any tag that does not fit the current state, such as a second
                                // start tag while a section is open or an end tag with no matching
                                // open section, stops the import here.
                                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                return;
                            }
                            // Resetting both counters after every tag means each new section must
                            // start with a header line.
                            indexLineOfRGBType = 0;
                            totalLineOfRGBType = 0;
                            continue;
                        }

                        // Block sections: each group is one header (zone, cabinet, module)
                        // followed by 12 rows of 9 values, so a complete group spans 13 lines.
                        if (isBlockRGBHigh)
                        {
                            // At a group boundary the code decides whether the line opens a new
                            // group. A line that already has 9 comma-separated fields is instead
                            // taken as a further data row of the same module, and 12 more rows are
                            // expected without a new header.
                            if (indexLineOfRGBType == totalLineOfRGBType)
                            {
                                if (indexLineOfRGBType == 0)
                                {
                                    isBoundaryLine = true;
                                    // Worked example: at the first line of a section the index and
                                    // total are both 0, so the total becomes 13. After the header
                                    // and 12 rows the index is also 13, equal to the total, so the
                                    // following line is tested again as a possible header.
                                    totalLineOfRGBType += 1 + 12;
                                }
                                else
                                {
                                    // The 9-field test runs on the raw line, before any labels are
                                    // removed. A block header has at most four fields (zone,
                                    // cabinet, module and CC), so it can never be mistaken for a
                                    // data row.
                                    if (newLine.Split(',').Count() == 9)
                                    {
                                        totalLineOfRGBType += 12;
                                    }
                                    else
                                    {
                                        isBoundaryLine = true;
                                        totalLineOfRGBType += 1 + 12;
                                    }
                                }
                            }

                            List<int> lineValuesBlockRGBHigh = new List<int>();
                            // A header needs 3 numbers: zone (or -1), cabinet and module. A data
                            // row needs 9.
                            int totalRequiredValues = isBoundaryLine ? 3 : 9;
                            if (isBoundaryLine)
                            {
                                // When the header has no ZoneId= label, -1 is stored first in its
                                // place, so every header row keeps the same three-value layout
                                // that the worker indexes into.
                                if (newLine.Contains(TagDeviceInfoZoneId))
                                {
                                    // Only the label text is removed, leaving its number as the
                                    // first comma-separated value.
                                    newLine = newLine.Replace(TagDeviceInfoZoneId, "").Trim();
                                }
                                else
                                {
                                    // The placeholder is added before the range check, so the
                                    // lower bound never rejects it.
                                    lineValuesBlockRGBHigh.Add(-1);
                                }
                                // Removing the labels leaves a plain list of numbers. For example,
                                // 'ZoneId=2, CabinetId=5, ModuleId=1, CC=1' becomes '2, 5, 1,
                                // CC=1' before the CC part is cut off.
                                newLine = newLine.Replace("CabinetId=", "").Trim();
                                newLine = newLine.Replace("ModuleId=", "").Trim();
                                // check CC available
                                if (newLine.Contains(", CC="))
                                {
                                    // The CC flag is read from the last character of the line, so
                                    // it counts as on only when the line ends in '1'.
                                    char chCC = newLine.Last();
                                    // Only the first CC value seen for the block kinds, high or
                                    // low, sets the default. It is written to the field directly,
                                    // so no confirmation popup appears during parsing, and a 0
                                    // arms the warning for later checkbox changes.
                                    if (!blockCalibrationInitialized)
                                    {
                                        blockCalibration = chCC == '1';
                                        if (!BlockCalibration)
                                        {
                                            ShowWarningMessage = true;
                                        }
                                        blockCalibrationInitialized = true;
                                    }
                                    // Everything from ', CC=' onward is cut, which leaves '2, 5,
                                    // 1' in the example; that parses to the three header values.
                                    newLine = newLine.Remove(newLine.IndexOf(", CC="));
                                }
                            }
                            // Empty pieces from doubled or trailing commas are skipped, so '1, 2,'
                            // yields two values. A piece that is not an integer makes int.Parse
                            // throw, and the outer catch reports the file as invalid.
                            var lines = newLine.Split(',');
                            foreach (string val in lines)
                            {
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    // Trimming each piece allows spaces after the commas, which is
                                    // how the exporter writes ', ' between values.
                                    int valNum = int.Parse(val.Trim());
                                    // Block values must lie between 0 and 16383 inclusive. The
                                    // check also applies to the header numbers, so a zone, cabinet
                                    // or module id above that bound rejects the file as well.
                                    if (valNum < 0 || valNum > 16383)
                                    {
                                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                        return;
                                    }
                                    lineValuesBlockRGBHigh.Add(valNum);
                                }
                            }
                            // The count check rejects a data row that has anything other than 9
                            // numbers, or a header that has anything other than 3. For example, a
                            // header without ModuleId= leaves only 2 values and is rejected.
                            if (lineValuesBlockRGBHigh.Count == totalRequiredValues)
                            {
                                // Accepting a line clears the header flag, so every following line
                                // up to the next boundary must be a 9-value row.
                                isBoundaryLine = false;
                                inputDataBlockRGBHigh.Add(lineValuesBlockRGBHigh);
                                indexLineOfRGBType++;
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                return;
                            }
                        }
                        else if (isBlockRGBLow)
                        {
                            // Same layout, counting and value range as the high section, stored in
                            // its own list. This keeps the groups of the two lists in step, which
                            // the worker relies on when it walks them separately.
                            if (indexLineOfRGBType == totalLineOfRGBType)
                            {
                                if (indexLineOfRGBType == 0)
                                {
                                    isBoundaryLine = true;
                                    totalLineOfRGBType += 1 + 12;
                                }
                                else
                                {
                                    if (newLine.Split(',').Count() == 9)
                                    {
                                        totalLineOfRGBType += 12;
                                    }
                                    else
                                    {
                                        isBoundaryLine = true;
                                        totalLineOfRGBType += 1 + 12;
                                    }
                                }
                            }

                            List<int> lineValuesBlockRGBLow = new List<int>();
                            int totalRequiredValues = isBoundaryLine ? 3 : 9;
                            if (isBoundaryLine)
                            {
                                if (newLine.Contains(TagDeviceInfoZoneId))
                                {
                                    newLine = newLine.Replace(TagDeviceInfoZoneId, "").Trim();
                                }
                                else
                                {
                                    lineValuesBlockRGBLow.Add(-1);
                                }
                                newLine = newLine.Replace("CabinetId=", "").Trim();
                                newLine = newLine.Replace("ModuleId=", "").Trim();
                                // check CC available
                                if (newLine.Contains(", CC="))
                                {
                                    char chCC = newLine.Last();
                                    // Because the CC flag is shared with the high section, a low
                                    // section read before any high section decides the block
                                    // default.
                                    if (!blockCalibrationInitialized)
                                    {
                                        blockCalibration = chCC == '1';
                                        if (!BlockCalibration)
                                        {
                                            ShowWarningMessage = true;
                                        }
                                        blockCalibrationInitialized = true;
                                    }
                                    newLine = newLine.Remove(newLine.IndexOf(", CC="));
                                }
                            }
                            var lines = newLine.Split(',');
                            foreach (string val in lines)
                            {
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    int valNum = int.Parse(val.Trim());
                                    if (valNum < 0 || valNum > 16383)
                                    {
                                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                        return;
                                    }
                                    lineValuesBlockRGBLow.Add(valNum);
                                }
                            }
                            if (lineValuesBlockRGBLow.Count == totalRequiredValues)
                            {
                                isBoundaryLine = false;
                                inputDataBlockRGBLow.Add(lineValuesBlockRGBLow);
                                indexLineOfRGBType++;
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                return;
                            }
                        }
                        else if (isBlockGradationRGB)
                        {
                            // Gradation groups are one header followed by 4 rows of 9 values: 12
                            // blocks with three values each, three blocks per row.
                            if (indexLineOfRGBType == totalLineOfRGBType)
                            {
                                if (indexLineOfRGBType == 0)
                                {
                                    isBoundaryLine = true;
                                    // Example: the first line sets the total to 5. After the
                                    // header and 4 rows the index reaches 5, and the next line is
                                    // tested either as a new header or, if it has 9 fields, as the
                                    // first of 4 further rows.
                                    totalLineOfRGBType += 1 + 4;
                                }
                                else
                                {
                                    if (newLine.Split(',').Count() == 9)
                                    {
                                        totalLineOfRGBType += 4;
                                    }
                                    else
                                    {
                                        isBoundaryLine = true;
                                        totalLineOfRGBType += 1 + 4;
                                    }
                                }
                            }

                            List<int> lineValuesBlockGradation = new List<int>();
                            int totalRequiredValues = isBoundaryLine ? 3 : 9;
                            if (isBoundaryLine)
                            {
                                if (newLine.Contains(TagDeviceInfoZoneId))
                                {
                                    newLine = newLine.Replace(TagDeviceInfoZoneId, "").Trim();
                                }
                                else
                                {
                                    lineValuesBlockGradation.Add(-1);
                                }
                                newLine = newLine.Replace("CabinetId=", "").Trim();
                                newLine = newLine.Replace("ModuleId=", "").Trim();
                                // check CC available
                                if (newLine.Contains(", CC="))
                                {
                                    char chCC = newLine.Last();
                                    // Plain and peak gradation share one default, taken from
                                    // whichever of those sections' headers is read first.
                                    if (!gradationCalibrationInitialized)
                                    {
                                        gradationCalibration = chCC == '1';
                                        if (!GradationCalibration)
                                        {
                                            ShowWarningMessage = true;
                                        }
                                        gradationCalibrationInitialized = true;
                                    }
                                    newLine = newLine.Remove(newLine.IndexOf(", CC="));
                                }
                            }
                            var lines = newLine.Split(',');
                            foreach (string val in lines)
                            {
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    int valNum = int.Parse(val.Trim());
                                    // Gradation values may range from 0 to 32767 inclusive, wider
                                    // than the block and module RGB sections allow.
                                    if (valNum < 0 || valNum > 32767)
                                    {
                                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                        return;
                                    }
                                    lineValuesBlockGradation.Add(valNum);
                                }
                            }
                            if (lineValuesBlockGradation.Count == totalRequiredValues)
                            {
                                isBoundaryLine = false;
                                inputDataBlockGradation.Add(lineValuesBlockGradation);
                                indexLineOfRGBType++;
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                return;
                            }
                        }
                        else if (isBlockGradationRGBPeak)
                        {
                            // Parsed exactly like the plain gradation section but stored in
                            // inputDataBlockGradationPeak. The worker sends this list only when
                            // the peaking state read from the device is on.
                            if (indexLineOfRGBType == totalLineOfRGBType)
                            {
                                if (indexLineOfRGBType == 0)
                                {
                                    isBoundaryLine = true;
                                    totalLineOfRGBType += 1 + 4;
                                }
                                else
                                {
                                    if (newLine.Split(',').Count() == 9)
                                    {
                                        totalLineOfRGBType += 4;
                                    }
                                    else
                                    {
                                        isBoundaryLine = true;
                                        totalLineOfRGBType += 1 + 4;
                                    }
                                }
                            }

                            List<int> lineValuesBlockGradation = new List<int>();
                            int totalRequiredValues = isBoundaryLine ? 3 : 9;
                            if (isBoundaryLine)
                            {
                                if (newLine.Contains(TagDeviceInfoZoneId))
                                {
                                    newLine = newLine.Replace(TagDeviceInfoZoneId, "").Trim();
                                }
                                else
                                {
                                    lineValuesBlockGradation.Add(-1);
                                }
                                newLine = newLine.Replace("CabinetId=", "").Trim();
                                newLine = newLine.Replace("ModuleId=", "").Trim();
                                // check CC available
                                if (newLine.Contains(", CC="))
                                {
                                    char chCC = newLine.Last();
                                    if (!gradationCalibrationInitialized)
                                    {
                                        gradationCalibration = chCC == '1';
                                        if (!GradationCalibration)
                                        {
                                            ShowWarningMessage = true;
                                        }
                                        gradationCalibrationInitialized = true;
                                    }
                                    newLine = newLine.Remove(newLine.IndexOf(", CC="));
                                }
                            }
                            var lines = newLine.Split(',');
                            foreach (string val in lines)
                            {
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    int valNum = int.Parse(val.Trim());
                                    if (valNum < 0 || valNum > 32767)
                                    {
                                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                        return;
                                    }
                                    lineValuesBlockGradation.Add(valNum);
                                }
                            }
                            if (lineValuesBlockGradation.Count == totalRequiredValues)
                            {
                                isBoundaryLine = false;
                                // The only difference from the plain gradation branch is the list
                                // this line is appended to.
                                inputDataBlockGradationPeak.Add(lineValuesBlockGradation);
                                indexLineOfRGBType++;
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                return;
                            }
                        }
                        else if (isModuleRGB)
                        {
                            // Module RGB groups have one header per cabinet (zone, cabinet) and
                            // one 9-value row per module. A group starts with an expected length
                            // of 3, a header and two rows, and grows by one for each further
                            // 9-field line found at the boundary.
                            if (indexLineOfRGBType == totalLineOfRGBType)
                            {
                                if (indexLineOfRGBType == 0)
                                {
                                    isBoundaryLine = true;
                                    // Worked example for a cabinet with 4 modules: the header sets
                                    // the total to 3, and after the header and 2 rows the index is
                                    // 3. Rows 3 and 4 each raise the total, to 4 and then 5. The
                                    // next header has fewer than 9 fields, so it starts a new
                                    // group and the total becomes 8.
                                    totalLineOfRGBType += 3;
                                }
                                else
                                {
                                    // A 9-field line here is another module row of the same
                                    // cabinet. Anything else, such as 'CabinetId=6, CC=1', begins
                                    // the next cabinet's group.
                                    if (newLine.Split(',').Count() == 9)
                                    {
                                        totalLineOfRGBType++;
                                    }
                                    else
                                    {
                                        isBoundaryLine = true;
                                        totalLineOfRGBType += 3;
                                    }
                                }
                            }

                            List<int> lineValuesModuleRGB = new List<int>();
                            // Headers here need 2 values. A new header is only recognised at a
                            // boundary, so a group with a single data row makes the next header be
                            // parsed as data, and that makes int.Parse throw.
                            int totalRequiredValues = isBoundaryLine ? 2 : 9;
                            if (isBoundaryLine)
                            {
                                if (newLine.Contains(TagDeviceInfoZoneId))
                                {
                                    newLine = newLine.Replace(TagDeviceInfoZoneId, "").Trim();
                                }
                                else
                                {
                                    lineValuesModuleRGB.Add(-1);
                                }
                                // Module headers carry no ModuleId=, only the cabinet, so only the
                                // cabinet label is removed.
                                newLine = newLine.Replace("CabinetId=", "").Trim();
                                // check CC available
                                if (newLine.Contains(", CC="))
                                {
                                    char chCC = newLine.Last();
                                    if (!moduleCalibrationInitialized)
                                    {
                                        moduleCalibration = chCC == '1';
                                        if (!ModuleCalibration)
                                        {
                                            ShowWarningMessage = true;
                                        }
                                        moduleCalibrationInitialized = true;
                                    }
                                    newLine = newLine.Remove(newLine.IndexOf(", CC="));
                                }
                            }
                            var lines = newLine.Split(',');
                            foreach (string val in lines)
                            {
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    int valNum = int.Parse(val.Trim());
                                    // The same 0 to 16383 range as the block sections.
                                    if (valNum < 0 || valNum > 16383)
                                    {
                                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                        return;
                                    }
                                    lineValuesModuleRGB.Add(valNum);
                                }
                            }
                            if (lineValuesModuleRGB.Count == totalRequiredValues)
                            {
                                isBoundaryLine = false;
                                inputDataModuleRGB.Add(lineValuesModuleRGB);
                                indexLineOfRGBType++;
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                return;
                            }
                        }
                        else if (isModuleRGBPeak)
                        {
                            // Same format as module RGB, stored separately. Both lists share one
                            // CC default, and the worker sends the peak list only when peaking is
                            // on and the plain list only when it is off.
                            if (indexLineOfRGBType == totalLineOfRGBType)
                            {
                                if (indexLineOfRGBType == 0)
                                {
                                    isBoundaryLine = true;
                                    totalLineOfRGBType += 3;
                                }
                                else
                                {
                                    if (newLine.Split(',').Count() == 9)
                                    {
                                        totalLineOfRGBType++;
                                    }
                                    else
                                    {
                                        isBoundaryLine = true;
                                        totalLineOfRGBType += 3;
                                    }
                                }
                            }

                            List<int> lineValuesModuleRGB = new List<int>();
                            int totalRequiredValues = isBoundaryLine ? 2 : 9;
                            if (isBoundaryLine)
                            {
                                if (newLine.Contains(TagDeviceInfoZoneId))
                                {
                                    newLine = newLine.Replace(TagDeviceInfoZoneId, "").Trim();
                                }
                                else
                                {
                                    lineValuesModuleRGB.Add(-1);
                                }
                                newLine = newLine.Replace("CabinetId=", "").Trim();
                                // check CC available
                                if (newLine.Contains(", CC="))
                                {
                                    char chCC = newLine.Last();
                                    if (!moduleCalibrationInitialized)
                                    {
                                        moduleCalibration = chCC == '1';
                                        if (!ModuleCalibration)
                                        {
                                            ShowWarningMessage = true;
                                        }
                                        moduleCalibrationInitialized = true;
                                    }
                                    newLine = newLine.Remove(newLine.IndexOf(", CC="));
                                }
                            }
                            var lines = newLine.Split(',');
                            foreach (string val in lines)
                            {
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    int valNum = int.Parse(val.Trim());
                                    if (valNum < 0 || valNum > 16383)
                                    {
                                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                        return;
                                    }
                                    lineValuesModuleRGB.Add(valNum);
                                }
                            }
                            if (lineValuesModuleRGB.Count == totalRequiredValues)
                            {
                                isBoundaryLine = false;
                                inputDataModuleRGBPeak.Add(lineValuesModuleRGB);
                                indexLineOfRGBType++;
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                return;
                            }
                        }
                        else if (isModuleEdge)
                        {
                            // Edge groups follow the module RGB layout, but each data row holds 4
                            // values, so the boundary test counts 4 fields instead of 9.
                            if (indexLineOfRGBType == totalLineOfRGBType)
                            {
                                if (indexLineOfRGBType == 0)
                                {
                                    isBoundaryLine = true;
                                    totalLineOfRGBType += 3;
                                }
                                else
                                {
                                    // A 9-field line here goes down the header path, gets -1 added
                                    // as its zone, and then fails the 2-value count, so the file
                                    // is rejected.
                                    if (newLine.Split(',').Count() == 4)
                                    {
                                        totalLineOfRGBType++;
                                    }
                                    else
                                    {
                                        isBoundaryLine = true;
                                        totalLineOfRGBType += 3;
                                    }
                                }
                            }

                            List<int> lineValuesModuleEdge = new List<int>();
                            // Headers need 2 values (zone or -1, cabinet), and data rows need 4.
                            int totalRequiredValues = isBoundaryLine ? 2 : 4;
                            if (isBoundaryLine)
                            {
                                if (newLine.Contains(TagDeviceInfoZoneId))
                                {
                                    newLine = newLine.Replace(TagDeviceInfoZoneId, "").Trim();
                                }
                                else
                                {
                                    lineValuesModuleEdge.Add(-1);
                                }
                                newLine = newLine.Replace("CabinetId=", "").Trim();
                                // check CC available
                                if (newLine.Contains(", CC="))
                                {
                                    char chCC = newLine.Last();
                                    if (!edgeCorrectionInitialized)
                                    {
                                        // Edge correction takes its default from the CC of the
                                        // first edge header read.
                                        edgeCorrection = chCC == '1';
                                        if (!EdgeCorrection)
                                        {
                                            ShowWarningMessage = true;
                                        }
                                        edgeCorrectionInitialized = true;
                                    }
                                    newLine = newLine.Remove(newLine.IndexOf(", CC="));
                                }
                            }
                            var lines = newLine.Split(',');
                            foreach (string val in lines)
                            {
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    int valNum = int.Parse(val.Trim());
                                    // Edge values may range from 0 to 32767 inclusive.
                                    if (valNum < 0 || valNum > 32767)
                                    {
                                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                        return;
                                    }
                                    lineValuesModuleEdge.Add(valNum);
                                }
                            }
                            if (lineValuesModuleEdge.Count == totalRequiredValues)
                            {
                                isBoundaryLine = false;
                                inputDataModuleEdge.Add(lineValuesModuleEdge);
                                indexLineOfRGBType++;
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                return;
                            }
                        }
                        else if (isCabinetRGB)
                        {
                            // Cabinet groups are always exactly one header and one 9-value row, so
                            // every boundary is a header and the total grows by 2. For example,
                            // three cabinets give totals of 2, 4 and 6.
                            if (indexLineOfRGBType == totalLineOfRGBType)
                            {
                                isBoundaryLine = true;
                                // Cabinet groups never grow, so a second data row for the same
                                // cabinet is read as a header and fails the 2-value count.
                                totalLineOfRGBType += 2;
                            }

                            List<int> lineValuesCabinetRGB = new List<int>();
                            int totalRequiredValues = isBoundaryLine ? 2 : 9;
                            if (isBoundaryLine)
                            {
                                if (newLine.Contains(TagDeviceInfoZoneId))
                                {
                                    newLine = newLine.Replace(TagDeviceInfoZoneId, "").Trim();
                                }
                                else
                                {
                                    lineValuesCabinetRGB.Add(-1);
                                }
                                newLine = newLine.Replace("CabinetId=", "").Trim();
                                // check CC available
                                if (newLine.Contains(", CC="))
                                {
                                    char chCC = newLine.Last();
                                    if (!cabinetCalibrationInitialized)
                                    {
                                        cabinetCalibration = chCC == '1';
                                        if (!CabinetCalibration)
                                        {
                                            ShowWarningMessage = true;
                                        }
                                        cabinetCalibrationInitialized = true;
                                    }
                                    newLine = newLine.Remove(newLine.IndexOf(", CC="));
                                }
                            }
                            var lines = newLine.Split(',');
                            foreach (string val in lines)
                            {
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    int valNum = int.Parse(val.Trim());
                                    if (valNum < 0 || valNum > 16383)
                                    {
                                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                        return;
                                    }
                                    lineValuesCabinetRGB.Add(valNum);
                                }
                            }
                            if (lineValuesCabinetRGB.Count == totalRequiredValues)
                            {
                                isBoundaryLine = false;
                                inputDataCabinetRGB.Add(lineValuesCabinetRGB);
                                indexLineOfRGBType++;
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                return;
                            }
                        }
                        else if (isCabinetRGBPeak)
                        {
                            // Same as the plain cabinet section. Both share the cabinet CC
                            // default, and each fills its own list, chosen at import time by the
                            // device's peaking state.
                            if (indexLineOfRGBType == totalLineOfRGBType)
                            {
                                isBoundaryLine = true;
                                totalLineOfRGBType += 2;
                            }

                            List<int> lineValuesCabinetRGB = new List<int>();
                            int totalRequiredValues = isBoundaryLine ? 2 : 9;
                            if (isBoundaryLine)
                            {
                                if (newLine.Contains(TagDeviceInfoZoneId))
                                {
                                    newLine = newLine.Replace(TagDeviceInfoZoneId, "").Trim();
                                }
                                else
                                {
                                    lineValuesCabinetRGB.Add(-1);
                                }
                                newLine = newLine.Replace("CabinetId=", "").Trim();
                                // check CC available
                                if (newLine.Contains(", CC="))
                                {
                                    char chCC = newLine.Last();
                                    if (!cabinetCalibrationInitialized)
                                    {
                                        cabinetCalibration = chCC == '1';
                                        if (!CabinetCalibration)
                                        {
                                            ShowWarningMessage = true;
                                        }
                                        cabinetCalibrationInitialized = true;
                                    }
                                    newLine = newLine.Remove(newLine.IndexOf(", CC="));
                                }
                            }
                            var lines = newLine.Split(',');
                            foreach (string val in lines)
                            {
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    int valNum = int.Parse(val.Trim());
                                    if (valNum < 0 || valNum > 16383)
                                    {
                                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                        return;
                                    }
                                    lineValuesCabinetRGB.Add(valNum);
                                }
                            }
                            if (lineValuesCabinetRGB.Count == totalRequiredValues)
                            {
                                isBoundaryLine = false;
                                inputDataCabinetRGBPeak.Add(lineValuesCabinetRGB);
                                indexLineOfRGBType++;
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                                return;
                            }
                        }
                        else if (isFactoryCabinetRGB)
                        {
                            // no implementation
                        }
                        else
                        {
                            // A non-tag line outside every section, including a blank line between
                            // sections, makes the file invalid.
                            LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                            return;
                        }
                    }

                    // A section still open at the end of the file is rejected. The factory section
                    // is not part of this test, so an unclosed factory section is accepted.
                    if (isBlockRGBHigh | isBlockRGBLow | isBlockGradationRGB | isBlockGradationRGBPeak | isModuleRGB | isModuleRGBPeak | isModuleEdge | isCabinetRGB | isCabinetRGBPeak)
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
                        return;
                    }

                    #region Reading all the line from file and store it in respective array list
                    // The dialog receives this instance and is owned by the main window. Nothing
                    // is written to any device unless ShowImportExportCalibSettingsDialog returns
                    // true.
                    var calibSettingDialog = new ImportExportCalibSettings(this)
                    {
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                    };

                    if (calibSettingDialog.ShowImportExportCalibSettingsDialog())
                    {
                        // If a progress bar from an earlier import or export is still set, the
                        // confirmed import does nothing.
                        if (progressBar == null)
                        {
                            progressBar = new ProgressBar(LanguageHelper.GetString(LanguageConstants.tagProgressMessageWriteCalibrationSettingFromFile), false, null, true);
                            if (progressBar != null)
                            {
                                using (var bgworker_ImportBackgroundWorker = new BackgroundWorker())
                                {
                                    bgworker_ImportBackgroundWorker.DoWork += bgworker_ImportBackgroundWorker_DoWork;
                                    bgworker_ImportBackgroundWorker.RunWorkerCompleted += bgworker_ImportBackgroundWorker_RunWorkerCompleted;
                                    // The order of these nine lists is the contract with the
                                    // worker, which reads them back by position 0 to 8. Factory
                                    // data is not passed on.
                                    List<object> inputData = new List<object>()
                                        {
                                            inputDataBlockRGBHigh,
                                            inputDataBlockRGBLow,
                                            inputDataBlockGradation,
                                            inputDataBlockGradationPeak,
                                            inputDataModuleRGB,
                                            inputDataModuleRGBPeak,
                                            inputDataModuleEdge,
                                            inputDataCabinetRGB,
                                            inputDataCabinetRGBPeak
                                        };
                                    // DoWork runs on a thread-pool thread. The completion handler
                                    // closes the progress bar and shows the result message.
                                    bgworker_ImportBackgroundWorker.RunWorkerAsync(inputData);
                                    progressBar.ShowProgress();
                                }
                            }
                        }
                    }
                    #endregion Reading all the line from file and store it in respective array list
                }
            }
            catch (Exception)
            {
                // Reached for file read errors and for int.Parse failures, such as a letter in a
                // value, a number beyond the int range, or a label that was not stripped.
                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagCalibrationFileIsInvalid));
            }
        }

        /// <summary>
        /// Runs on a worker thread and turns the nine row lists into device writes, one kind after
        /// another: block, gradation, module RGB, module edge, then cabinet RGB. Each kind walks
        /// its list with an index that must land on a header row at the top of every loop pass.
        /// Skipping a cabinet moves the index past that cabinet's group. e.Result is set to one of
        /// three Action codes, which the completion handler maps to messages.
        /// </summary>
        private void bgworker_ImportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Log lines at the start and end bracket the run. The end line is written whether
                // or not the body threw.
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress, FormattableString.Invariant($"Import calibration data start."), true);
                // e.Argument -- this function to get data from import function
                List<object> inputDataObj = e.Argument as List<object>;

                // Positions 0 to 8 must match the order the import method built. An as cast that
                // gives null would only surface as an exception, caught below, once that list is
                // walked.
                List<List<int>> inputDataBlockRGBHigh = inputDataObj[0] as List<List<int>>;
                List<List<int>> inputDataBlockRGBLow = inputDataObj[1] as List<List<int>>;
                List<List<int>> inputDataBlockGradation = inputDataObj[2] as List<List<int>>;
                List<List<int>> inputDataBlockGradationPeak = inputDataObj[3] as List<List<int>>;
                List<List<int>> inputDataModuleRGB = inputDataObj[4] as List<List<int>>;
                List<List<int>> inputDataModuleRGBPeak = inputDataObj[5] as List<List<int>>;
                List<List<int>> inputDataModuleEdge = inputDataObj[6] as List<List<int>>;
                List<List<int>> inputDataCabinetRGB = inputDataObj[7] as List<List<int>>;
                List<List<int>> inputDataCabinetRGBPeak = inputDataObj[8] as List<List<int>>;

                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowWrapperInstance = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                bool isSucceeded = false;
                DeviceInfo deviceInfoCabinetGroup = DeviceInfoHelper.CurrentNode;
                // When the current node is a Tizen sbox (IsTizenSBox), its first sub-device is
                // used as the cabinet group; otherwise the current node itself is treated as the
                // group. When there is no group, every loop below stops at its null check and
                // nothing is sent.
                if (deviceInfoCabinetGroup != null && deviceInfoCabinetGroup.IsTizenSBox)
                {
                    deviceInfoCabinetGroup = deviceInfoCabinetGroup.SubDevices.FirstOrDefault();
                }

                // Holds the dynamic peaking state of the group's first cabinet, true when
                // DynamicPeaking is not 0. It decides which list of each plain/peak pair is sent.
                // It stays false when the group has no cabinets or no data comes back.
                bool blockGradationRGBCC = false;
                if (deviceInfoCabinetGroup != null && deviceInfoCabinetGroup.SubDevices.Count > 0) // actual cabinet
                {
                    // The setting request for a cabinet is always issued before GetCabinetData for
                    // that cabinet. The same pairing follows every write below, to read the CC
                    // state back.
                    ledWorkflowWrapperInstance.GetCabinetSetting(
                        ManagedCabinetSettingCommand.GetDynamicPeaking,
                        DeviceInfoHelper.CurrentSBox.IPAddress,
                        deviceInfoCabinetGroup.SubDevices[0].IPAddress,
                        deviceInfoCabinetGroup.SubDevices[0].ZoneId,
                        deviceInfoCabinetGroup.SubDevices[0].SetId);

                    ManagedCabinetData cabinetData = ledWorkflowWrapperInstance.GetCabinetData(
                        DeviceInfoHelper.CurrentSBox.IPAddress,
                        deviceInfoCabinetGroup.SubDevices[0].IPAddress,
                        deviceInfoCabinetGroup.SubDevices[0].ZoneId,
                        deviceInfoCabinetGroup.SubDevices[0].SetId);
                    if (cabinetData != null)
                    {
                        if (cabinetData.DynamicPeaking == 0)
                        {
                            blockGradationRGBCC = false;
                        }
                        else
                        {
                            blockGradationRGBCC = true;
                        }
                    }
                }

                #region Check BlockCC
                // Block rows are sent only while BlockCalibration is on; the high list goes first,
                // then the low list.
                if (BlockCalibration)
                {
                    // The 123 entries are laid out as follows: [0] the block count 12, [1] 1 for
                    // the high list (0 for the low list), [2] the module id from the header, then
                    // for each block b from 1 to 12 the block number followed by its 9 values.
                    // Block b therefore starts at 3 + (b - 1) * 10, and block 12 ends at index
                    // 122. The array is reused for every module.
                    int[] parameterBlockRGBHigh = new int[3 + (12 * 10)];
                    #region Check import block RGB MSB
                    {
                        int index = 0;
                        // index always points at a header here: the header is at i, its rows at i
                        // + 1 to i + 12, and the next header at i + 13.
                        while (index < inputDataBlockRGBHigh.Count) // O(N²)
                        {
                            if (deviceInfoCabinetGroup == null)
                            {
                                break;
                            }
                            // The header's first two values are matched against ZoneId and SetId.
                            // A header written without a zone carries -1 as its zone.
                            DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ZoneId == inputDataBlockRGBHigh[index][0] && x.SetId == inputDataBlockRGBHigh[index][1]);
                            int blockRGBHigh = inputDataBlockRGBHigh[index][2];
                            // A missing, disconnected or unsupporting cabinet has its whole
                            // 13-line group skipped without an error.
                            if (deviceInfoCabinet == null ||
                                !deviceInfoCabinet.ConnectionStatus ||
                                !deviceInfoCabinet.BlockRGBCCSupported)
                            {
                                index += 13;
                                continue;
                            }

                            // Set as soon as one group is about to be sent; it decides between the
                            // two Ok result codes at the end.
                            isSucceeded = true;
                            int parameterIndex = 0;
                            int blockCount = 12;
                            parameterBlockRGBHigh[parameterIndex++] = blockCount;
                            parameterBlockRGBHigh[parameterIndex++] = 1;
                            parameterBlockRGBHigh[parameterIndex++] = blockRGBHigh;
                            // Each pass moves the index to the next data row. After 12 passes the
                            // index points at the last row, and the index++ at the end of the loop
                            // body moves it to the next header.
                            for (int RGBValue = 1; RGBValue <= blockCount; RGBValue++)
                            {
                                index++;
                                parameterBlockRGBHigh[parameterIndex++] = RGBValue;
                                parameterBlockRGBHigh[parameterIndex++] = inputDataBlockRGBHigh[index][0];
                                parameterBlockRGBHigh[parameterIndex++] = inputDataBlockRGBHigh[index][1];
                                parameterBlockRGBHigh[parameterIndex++] = inputDataBlockRGBHigh[index][2];
                                parameterBlockRGBHigh[parameterIndex++] = inputDataBlockRGBHigh[index][3];
                                parameterBlockRGBHigh[parameterIndex++] = inputDataBlockRGBHigh[index][4];
                                parameterBlockRGBHigh[parameterIndex++] = inputDataBlockRGBHigh[index][5];
                                parameterBlockRGBHigh[parameterIndex++] = inputDataBlockRGBHigh[index][6];
                                parameterBlockRGBHigh[parameterIndex++] = inputDataBlockRGBHigh[index][7];
                                parameterBlockRGBHigh[parameterIndex++] = inputDataBlockRGBHigh[index][8];
                            }
                            // One write per module header, sending all 12 blocks at once.
                            ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.BlockRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterBlockRGBHigh);

                            // Reading BlockRGBCC back after the write keeps
                            // deviceInfoCabinet.BlockRGBCC in step with the device; a null reply
                            // leaves the old value.
                            ledWorkflowWrapperInstance.GetCabinetSetting(ManagedCabinetSettingCommand.GetBlockRGBCC, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            ManagedCabinetData ManagedCabinetDataBlockRGBHigh = ledWorkflowWrapperInstance.GetCabinetData(DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            if (ManagedCabinetDataBlockRGBHigh != null)
                            {
                                deviceInfoCabinet.BlockRGBCC = ManagedCabinetDataBlockRGBHigh.BlockRGBCC;
                            }
                            index++;
                        }
                    }
                    #endregion Check import block RGB MSB

                    // Same procedure for the low list. It differs only in the 0 at [1] and in the
                    // list it reads.
                    int[] parameterBlockRGBLow = new int[3 + (12 * 10)];
                    #region Check import block RGB LSB
                    {
                        int index = 0;
                        while (index < inputDataBlockRGBLow.Count) // O(N²)
                        {
                            if (deviceInfoCabinetGroup == null)
                            {
                                break;
                            }
                            DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ZoneId == inputDataBlockRGBLow[index][0] && x.SetId == inputDataBlockRGBLow[index][1]);
                            int blockRGBLow = inputDataBlockRGBLow[index][2];
                            if (deviceInfoCabinet == null ||
                                !deviceInfoCabinet.ConnectionStatus ||
                                !deviceInfoCabinet.BlockRGBCCSupported)
                            {
                                index += 13;
                                continue;
                            }

                            isSucceeded = true;
                            int parameterIndex = 0;
                            int blockCount = 12;
                            parameterBlockRGBLow[parameterIndex++] = blockCount;
                            // This position separates the two writes, which otherwise use the same
                            // command and layout: 0 for the low list, 1 for the high list.
                            parameterBlockRGBLow[parameterIndex++] = 0;
                            parameterBlockRGBLow[parameterIndex++] = blockRGBLow;
                            for (int RGBValue = 1; RGBValue <= blockCount; RGBValue++)
                            {
                                index++;
                                parameterBlockRGBLow[parameterIndex++] = RGBValue;
                                parameterBlockRGBLow[parameterIndex++] = inputDataBlockRGBLow[index][0];
                                parameterBlockRGBLow[parameterIndex++] = inputDataBlockRGBLow[index][1];
                                parameterBlockRGBLow[parameterIndex++] = inputDataBlockRGBLow[index][2];
                                parameterBlockRGBLow[parameterIndex++] = inputDataBlockRGBLow[index][3];
                                parameterBlockRGBLow[parameterIndex++] = inputDataBlockRGBLow[index][4];
                                parameterBlockRGBLow[parameterIndex++] = inputDataBlockRGBLow[index][5];
                                parameterBlockRGBLow[parameterIndex++] = inputDataBlockRGBLow[index][6];
                                parameterBlockRGBLow[parameterIndex++] = inputDataBlockRGBLow[index][7];
                                parameterBlockRGBLow[parameterIndex++] = inputDataBlockRGBLow[index][8];
                            }
                            ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.BlockRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterBlockRGBLow);

                            ledWorkflowWrapperInstance.GetCabinetSetting(ManagedCabinetSettingCommand.GetBlockRGBCC, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            ManagedCabinetData ManagedCabinetDataBlockRGBLow = ledWorkflowWrapperInstance.GetCabinetData(DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            if (ManagedCabinetDataBlockRGBLow != null)
                            {
                                deviceInfoCabinet.BlockRGBCC = ManagedCabinetDataBlockRGBLow.BlockRGBCC;
                            }
                            index++;
                        }
                    }
                    #endregion Check import block RGB LSB
                }
                #endregion Check BlockCC

                #region Check GradationCC
                // Gradation rows follow GradationCalibration. Only one of the two lists can be
                // sent in a run, because the plain list requires peaking off and the peak list
                // requires it on.
                if (GradationCalibration)
                {
                    // 50 entries: [0] the block count 12, [1] the module id, then 12 blocks, each
                    // written as its block number plus 3 values, so 4 entries per block.
                    int[] parameterBlockGradation = new int[2 + (4 * 12)];
                    #region Check import RGB off
                    {
                        int index = 0;
                        while (index < inputDataBlockGradation.Count) // O(N²)
                        {
                            if (deviceInfoCabinetGroup == null)
                            {
                                break;
                            }
                            DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ZoneId == inputDataBlockGradation[index][0] && x.SetId == inputDataBlockGradation[index][1]);
                            int blockGradation = inputDataBlockGradation[index][2];
                            // A cabinet's 5-line group, a header plus 4 rows, is skipped when the
                            // cabinet is missing, disconnected or unsupporting, or when peaking is
                            // on.
                            if (deviceInfoCabinet == null ||
                                !deviceInfoCabinet.ConnectionStatus ||
                                blockGradationRGBCC ||
                                !deviceInfoCabinet.BlockGradationRGBCCSupported)
                            {
                                index += 5;
                                continue;
                            }

                            isSucceeded = true;
                            int parameterIndex = 0;
                            int blockCount = 12;
                            parameterBlockGradation[parameterIndex++] = blockCount;
                            parameterBlockGradation[parameterIndex++] = blockGradation;
                            // gradationValue is advanced twice inside the body and once by the
                            // loop, so each pass writes three blocks from one 9-value row. Trace:
                            // pass 1 writes blocks 1, 2 and 3 from row 1 and leaves the variable
                            // at 3, which the loop turns into 4. Later passes start at 4, 7 and
                            // 10, so there are 4 passes for the 4 rows, and block 12's last value
                            // lands at index 49.
                            for (int gradationValue = 1; gradationValue <= blockCount; gradationValue++)
                            {
                                index++;
                                parameterBlockGradation[parameterIndex++] = gradationValue++;
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradation[index][0];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradation[index][1];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradation[index][2];
                                parameterBlockGradation[parameterIndex++] = gradationValue++;
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradation[index][3];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradation[index][4];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradation[index][5];
                                parameterBlockGradation[parameterIndex++] = gradationValue;
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradation[index][6];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradation[index][7];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradation[index][8];
                            }
                            ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.BlockGradationRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterBlockGradation);

                            ledWorkflowWrapperInstance.GetCabinetSetting(ManagedCabinetSettingCommand.GetBlockGradationRGBCC, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            ManagedCabinetData ManagedCabinetDataBlockGradation = ledWorkflowWrapperInstance.GetCabinetData(DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            if (ManagedCabinetDataBlockGradation != null)
                            {
                                deviceInfoCabinet.BlockGradationRGBCC = ManagedCabinetDataBlockGradation.BlockGradationRGBCC;
                            }
                            index++;
                        }
                    }
                    #endregion Check import RGB off

                    #region Check import RGB on
                    {
                        int index = 0;
                        // Same procedure for the peak list, except that a cabinet is skipped when
                        // peaking is off instead of on.
                        while (index < inputDataBlockGradationPeak.Count) // O(N²)
                        {
                            if (deviceInfoCabinetGroup == null)
                            {
                                break;
                            }
                            DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ZoneId == inputDataBlockGradationPeak[index][0] && x.SetId == inputDataBlockGradationPeak[index][1]);
                            int blockGradation = inputDataBlockGradationPeak[index][2];
                            // This is the mirror of the plain-list test, so the device state picks
                            // exactly one of the two gradation lists.
                            if (deviceInfoCabinet == null ||
                                !deviceInfoCabinet.ConnectionStatus ||
                                !blockGradationRGBCC ||
                                !deviceInfoCabinet.BlockGradationRGBCCSupported)
                            {
                                index += 5;
                                continue;
                            }

                            isSucceeded = true;
                            int parameterIndex = 0;
                            int blockCount = 12;
                            parameterBlockGradation[parameterIndex++] = blockCount;
                            parameterBlockGradation[parameterIndex++] = blockGradation;
                            for (int gradationValue = 1; gradationValue <= blockCount; gradationValue++)
                            {
                                index++;
                                parameterBlockGradation[parameterIndex++] = gradationValue++;
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradationPeak[index][0];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradationPeak[index][1];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradationPeak[index][2];
                                parameterBlockGradation[parameterIndex++] = gradationValue++;
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradationPeak[index][3];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradationPeak[index][4];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradationPeak[index][5];
                                parameterBlockGradation[parameterIndex++] = gradationValue;
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradationPeak[index][6];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradationPeak[index][7];
                                parameterBlockGradation[parameterIndex++] = inputDataBlockGradationPeak[index][8];
                            }
                            ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.BlockGradationRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterBlockGradation);

                            ledWorkflowWrapperInstance.GetCabinetSetting(ManagedCabinetSettingCommand.GetBlockGradationRGBCC, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            ManagedCabinetData ManagedCabinetDataBlockGradation = ledWorkflowWrapperInstance.GetCabinetData(DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            if (ManagedCabinetDataBlockGradation != null)
                            {
                                deviceInfoCabinet.BlockGradationRGBCC = ManagedCabinetDataBlockGradation.BlockGradationRGBCC;
                            }
                            index++;
                        }
                    }
                    #endregion Check import RGB on
                }
                #endregion Check GradationCC

                #region Check ModuleCC
                // Module RGB sends three writes per module row, one per brightness set, and then
                // reads the module CC once per cabinet.
                if (ModuleCalibration)
                {
                    // Five entries: the module id, the ManagedModuleRGBIndex that selects which
                    // three of the row's values are meant, and those three values.
                    int[] parameterModuleRGB = new int[5];
                    #region Check import RGB off
                    {
                        int index = 0;
                        while (index < inputDataModuleRGB.Count) // O(N²)
                        {
                            if (deviceInfoCabinetGroup == null)
                            {
                                break;
                            }
                            // Only a header may be at this position. When a file holds more rows
                            // for a cabinet than its ModuleCount, the index lands on a 9-value
                            // row, this throws, and the catch sets the failed code. Too few rows
                            // make a later row lookup throw, with the same result.
                            if (inputDataModuleRGB[index].Count > 2)
                            {
                                throw new InvalidDataException();
                            }
                            DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ZoneId == inputDataModuleRGB[index][0] && x.SetId == inputDataModuleRGB[index][1]);
                            // Plain module rows are sent only while peaking is off.
                            if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus && !blockGradationRGBCC)
                            {
                                isSucceeded = true;

                                // Rows are matched to modules by position: the first row after the
                                // header goes to module 1, and so on up to ModuleCount.
                                for (int moduleId = 1; moduleId <= deviceInfoCabinet.ModuleCount; moduleId++)
                                {
                                    index++;
                                    // The module number is turned into ManagedModuleID by parsing
                                    // its decimal text with Enum.Parse.
                                    ManagedModuleID moduleID = (ManagedModuleID)Enum.Parse(typeof(ManagedModuleID), moduleId.ToString());

                                    parameterModuleRGB[0] = (int)moduleID;
                                    parameterModuleRGB[1] = (int)ManagedModuleRGBIndex.SM1StandardRGB;
                                    parameterModuleRGB[2] = inputDataModuleRGB[index][0];
                                    parameterModuleRGB[3] = inputDataModuleRGB[index][1];
                                    parameterModuleRGB[4] = inputDataModuleRGB[index][2];
                                    // The first write uses row values 0 to 2, the second 3 to 5
                                    // and the third 6 to 8, each with its own
                                    // ManagedModuleRGBIndex.
                                    ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.ModuleRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterModuleRGB);

                                    parameterModuleRGB[0] = (int)moduleID;
                                    parameterModuleRGB[1] = (int)ManagedModuleRGBIndex.SM2HighBrightRGB;
                                    parameterModuleRGB[2] = inputDataModuleRGB[index][3];
                                    parameterModuleRGB[3] = inputDataModuleRGB[index][4];
                                    parameterModuleRGB[4] = inputDataModuleRGB[index][5];
                                    ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.ModuleRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterModuleRGB);

                                    parameterModuleRGB[0] = (int)moduleID;
                                    parameterModuleRGB[1] = (int)ManagedModuleRGBIndex.SM3LowBrightRGB;
                                    parameterModuleRGB[2] = inputDataModuleRGB[index][6];
                                    parameterModuleRGB[3] = inputDataModuleRGB[index][7];
                                    parameterModuleRGB[4] = inputDataModuleRGB[index][8];
                                    ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.ModuleRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterModuleRGB);
                                }
                                ledWorkflowWrapperInstance.GetCabinetSetting(ManagedCabinetSettingCommand.GetModuleRGBCC, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                ManagedCabinetData ManagedCabinetDataModuleRGB = ledWorkflowWrapperInstance.GetCabinetData(DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                if (ManagedCabinetDataModuleRGB != null)
                                {
                                    deviceInfoCabinet.ModuleRGBCC = ManagedCabinetDataModuleRGB.ModuleRGBCC;
                                }
                            }
                            else
                            {
                                // Moves onto the second of the two rows that every module group
                                // has at minimum. The loop then keeps advancing while the next
                                // entry is a row, not a two-value header, and the bound check
                                // stops the peek at the last entry.
                                index += 2;
                                while (true)
                                {
                                    if (index < inputDataModuleRGB.Count - 1) // peek next element
                                    {
                                        if (inputDataModuleRGB[index + 1].Count > 2)
                                        {
                                            index++;
                                            continue;
                                        }
                                    }
                                    break;
                                }
                            }
                            // Moves from the last consumed row to the next group's header.
                            index++;
                        }
                    }
                    #endregion Check import RGB off

                    #region Check import RGB on
                    {
                        int index = 0;
                        while (index < inputDataModuleRGBPeak.Count) // O(N²)
                        {
                            if (deviceInfoCabinetGroup == null)
                            {
                                break;
                            }
                            if (inputDataModuleRGBPeak[index].Count > 2)
                            {
                                throw new InvalidDataException();
                            }
                            DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ZoneId == inputDataModuleRGBPeak[index][0] && x.SetId == inputDataModuleRGBPeak[index][1]);
                            // The peak list is sent only while peaking is on.
                            if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus && blockGradationRGBCC)
                            {
                                isSucceeded = true;

                                for (int moduleId = 1; moduleId <= deviceInfoCabinet.ModuleCount; moduleId++)
                                {
                                    index++;
                                    ManagedModuleID moduleID = (ManagedModuleID)Enum.Parse(typeof(ManagedModuleID), moduleId.ToString());

                                    parameterModuleRGB[0] = (int)moduleID;
                                    parameterModuleRGB[1] = (int)ManagedModuleRGBIndex.SM1StandardRGB;
                                    parameterModuleRGB[2] = inputDataModuleRGBPeak[index][0];
                                    parameterModuleRGB[3] = inputDataModuleRGBPeak[index][1];
                                    parameterModuleRGB[4] = inputDataModuleRGBPeak[index][2];
                                    ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.ModuleRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterModuleRGB);

                                    parameterModuleRGB[0] = (int)moduleID;
                                    parameterModuleRGB[1] = (int)ManagedModuleRGBIndex.SM2HighBrightRGB;
                                    parameterModuleRGB[2] = inputDataModuleRGBPeak[index][3];
                                    parameterModuleRGB[3] = inputDataModuleRGBPeak[index][4];
                                    parameterModuleRGB[4] = inputDataModuleRGBPeak[index][5];
                                    ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.ModuleRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterModuleRGB);

                                    parameterModuleRGB[0] = (int)moduleID;
                                    parameterModuleRGB[1] = (int)ManagedModuleRGBIndex.SM3LowBrightRGB;
                                    parameterModuleRGB[2] = inputDataModuleRGBPeak[index][6];
                                    parameterModuleRGB[3] = inputDataModuleRGBPeak[index][7];
                                    parameterModuleRGB[4] = inputDataModuleRGBPeak[index][8];
                                    ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.ModuleRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterModuleRGB);
                                }
                                ledWorkflowWrapperInstance.GetCabinetSetting(ManagedCabinetSettingCommand.GetModuleRGBCC, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                ManagedCabinetData ManagedCabinetDataModuleRGBPeak = ledWorkflowWrapperInstance.GetCabinetData(DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                if (ManagedCabinetDataModuleRGBPeak != null)
                                {
                                    deviceInfoCabinet.ModuleRGBCC = ManagedCabinetDataModuleRGBPeak.ModuleRGBCC;
                                }
                            }
                            else
                            {
                                index += 2;
                                while (true)
                                {
                                    if (index < inputDataModuleRGBPeak.Count - 1) // peek next element
                                    {
                                        if (inputDataModuleRGBPeak[index + 1].Count > 2)
                                        {
                                            index++;
                                            continue;
                                        }
                                    }
                                    break;
                                }
                            }
                            index++;
                        }
                    }
                    #endregion Check import RGB on
                }
                #endregion Check ModuleCC

                #region Check EdgeCC
                // Edge rows do not depend on the peaking state. Each cabinet's rows are sent with
                // one write per module, with the four values in the order the exporter writes
                // them: top, left, bottom, right.
                if (EdgeCorrection)
                {
                    int[] parameterModuleEdge = new int[5];
                    #region Check import EC
                    int index = 0;
                    while (index < inputDataModuleEdge.Count) // O(N²)
                    {
                        if (deviceInfoCabinetGroup == null)
                        {
                            break;
                        }
                        // As with module RGB, an edge data row found where a header belongs has 4
                        // values, which makes this throw and ends the import with the failed code.
                        if (inputDataModuleEdge[index].Count > 2)
                        {
                            throw new InvalidDataException();
                        }
                        DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ZoneId == inputDataModuleEdge[index][0] && x.SetId == inputDataModuleEdge[index][1]);
                        // Cabinets lacking ModuleECSupported are skipped, just like missing or
                        // disconnected ones.
                        if (deviceInfoCabinet != null && deviceInfoCabinet.ModuleECSupported && deviceInfoCabinet.ConnectionStatus)
                        {
                            isSucceeded = true;
                            for (int moduleId = 1; moduleId <= deviceInfoCabinet.ModuleCount; moduleId++)
                            {
                                index++;
                                ManagedModuleID moduleID = (ManagedModuleID)Enum.Parse(typeof(ManagedModuleID), moduleId.ToString());

                                parameterModuleEdge[0] = (int)moduleID;
                                parameterModuleEdge[1] = inputDataModuleEdge[index][0];
                                parameterModuleEdge[2] = inputDataModuleEdge[index][1];
                                parameterModuleEdge[3] = inputDataModuleEdge[index][2];
                                parameterModuleEdge[4] = inputDataModuleEdge[index][3];
                                ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.ModuleECMSB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterModuleEdge);
                            }
                            ledWorkflowWrapperInstance.GetCabinetSetting(ManagedCabinetSettingCommand.GetModuleECCC, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            ManagedCabinetData ManagedCabinetDataModuleEdge = ledWorkflowWrapperInstance.GetCabinetData(DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            if (ManagedCabinetDataModuleEdge != null)
                            {
                                deviceInfoCabinet.ModuleEC = ManagedCabinetDataModuleEdge.ModuleEC;
                            }
                        }
                        else
                        {
                            index += 2;
                            while (true)
                            {
                                if (index < inputDataModuleEdge.Count - 1) // peek next element
                                {
                                    if (inputDataModuleEdge[index + 1].Count > 2)
                                    {
                                        index++;
                                        continue;
                                    }
                                }
                                break;
                            }
                        }
                        index++;
                    }
                    #endregion Check import EC
                }
                #endregion Check EdgeCC

                #region Check CabinetCC
                // Cabinet groups are exactly two entries. A cabinet that is sent reads the row at
                // index + 1, a skipped cabinet jumps over that row, and the trailing index++ then
                // moves to the next header. For example, three cabinets have their headers at 0, 2
                // and 4.
                if (CabinetCalibration)
                {
                    // Nine entries, copied straight from the data row.
                    int[] parameterCabinetRGB = new int[9];
                    #region Check import RGB off
                    int index = 0;
                    while (index < inputDataCabinetRGB.Count) // O(N²)
                    {
                        if (deviceInfoCabinetGroup == null)
                        {
                            break;
                        }
                        DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ZoneId == inputDataCabinetRGB[index][0] && x.SetId == inputDataCabinetRGB[index][1]);
                        // A cabinet is sent only if it is found, connected and supports cabinet
                        // RGB, and peaking is off.
                        if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus && deviceInfoCabinet.CabinetRGBCCSupported && !blockGradationRGBCC)
                        {
                            isSucceeded = true;
                            index++;
                            parameterCabinetRGB[0] = inputDataCabinetRGB[index][0];
                            parameterCabinetRGB[1] = inputDataCabinetRGB[index][1];
                            parameterCabinetRGB[2] = inputDataCabinetRGB[index][2];
                            parameterCabinetRGB[3] = inputDataCabinetRGB[index][3];
                            parameterCabinetRGB[4] = inputDataCabinetRGB[index][4];
                            parameterCabinetRGB[5] = inputDataCabinetRGB[index][5];
                            parameterCabinetRGB[6] = inputDataCabinetRGB[index][6];
                            parameterCabinetRGB[7] = inputDataCabinetRGB[index][7];
                            parameterCabinetRGB[8] = inputDataCabinetRGB[index][8];
                            ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.CabinetRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterCabinetRGB);

                            ledWorkflowWrapperInstance.GetCabinetSetting(ManagedCabinetSettingCommand.GetCabinetRGBCC, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            ManagedCabinetData ManagedCabinetDataCabinetRGB = ledWorkflowWrapperInstance.GetCabinetData(DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            if (ManagedCabinetDataCabinetRGB != null)
                            {
                                deviceInfoCabinet.CabinetRGBCC = ManagedCabinetDataCabinetRGB.CabinetRGBCC;
                            }
                        }
                        else
                        {
                            index += 1;
                        }
                        index++;
                    }
                    #endregion Check import RGB off

                    #region Check import RGB on
                    // The same index variable is reused for the peak list, so it is reset first.
                    index = 0;
                    while (index < inputDataCabinetRGBPeak.Count) // O(N²)
                    {
                        if (deviceInfoCabinetGroup == null)
                        {
                            break;
                        }
                        DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ZoneId == inputDataCabinetRGBPeak[index][0] && x.SetId == inputDataCabinetRGBPeak[index][1]);
                        if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus && deviceInfoCabinet.CabinetRGBCCSupported && blockGradationRGBCC)
                        {
                            isSucceeded = true;
                            index++;
                            parameterCabinetRGB[0] = inputDataCabinetRGBPeak[index][0];
                            parameterCabinetRGB[1] = inputDataCabinetRGBPeak[index][1];
                            parameterCabinetRGB[2] = inputDataCabinetRGBPeak[index][2];
                            parameterCabinetRGB[3] = inputDataCabinetRGBPeak[index][3];
                            parameterCabinetRGB[4] = inputDataCabinetRGBPeak[index][4];
                            parameterCabinetRGB[5] = inputDataCabinetRGBPeak[index][5];
                            parameterCabinetRGB[6] = inputDataCabinetRGBPeak[index][6];
                            parameterCabinetRGB[7] = inputDataCabinetRGBPeak[index][7];
                            parameterCabinetRGB[8] = inputDataCabinetRGBPeak[index][8];
                            ledWorkflowWrapperInstance.SetCalibrationData(ManagedCalibrationSettingCommand.CabinetRGB, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, parameterCabinetRGB);

                            ledWorkflowWrapperInstance.GetCabinetSetting(ManagedCabinetSettingCommand.GetCabinetRGBCC, DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            ManagedCabinetData ManagedCabinetDataCabinetRGBPeak = ledWorkflowWrapperInstance.GetCabinetData(DeviceInfoHelper.CurrentSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                            if (ManagedCabinetDataCabinetRGBPeak != null)
                            {
                                deviceInfoCabinet.CabinetRGBCC = ManagedCabinetDataCabinetRGBPeak.CabinetRGBCC;
                            }
                        }
                        else
                        {
                            index += 1;
                        }
                        index++;
                    }
                    #endregion Check import RGB on
                }
                #endregion Check CabinetCC

                // True when at least one write was sent. Any exception in the body gives the Ko
                // code instead of either Ok code.
                if (isSucceeded)
                {
                    e.Result = (int)LEDWorkflowCLIWrapper.Action.OkCalibrationImportedOk;
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress, FormattableString.Invariant($"{LanguageHelper.GetString(LanguageConstants.tagOkCalibrationImportedOk)}"), true);
                }
                else
                {
                    e.Result = (int)LEDWorkflowCLIWrapper.Action.OkCalibrationImportedFailed;
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress, FormattableString.Invariant($"{LanguageHelper.GetString(LanguageConstants.tagOkCalibrationImportedFailed)}"), true);
                }
            }
            catch (Exception)
            {
                // Every exception ends here, including the InvalidDataException thrown for a
                // misplaced row. Writes already sent for earlier cabinets or kinds are not undone.
                e.Result = (int)LEDWorkflowCLIWrapper.Action.KoCalibrationImportedFailed;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress, FormattableString.Invariant($"{LanguageHelper.GetString(LanguageConstants.tagKoCalibrationImportedFailed)}"), true);
            }
            // Written after both the normal path and the catch, so every run logs its end.
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress, FormattableString.Invariant($"Import calibration data end."), true);
        }

        /// <summary>
        /// Runs after DoWork ends. It restores the cursor, closes the progress bar and clears the
        /// field so a new import or export can start, then shows one message chosen by the result
        /// code. Any code other than the two Ok values shows the Ko message.
        /// </summary>
        private void bgworker_ImportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CommonHelper.SetDefaultCursor();
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
            // When DoWork has left e.Result unset, no message is shown.
            if (e.Result != null)
            {
                if ((int)e.Result == (int)LEDWorkflowCLIWrapper.Action.OkCalibrationImportedOk)
                {
                    // Dispatcher.Invoke runs the message box on the UI thread and waits until that
                    // call returns.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagOkCalibrationImportedOk), LEDMessageBoxType.Close);
                    });
                }
                else if ((int)e.Result == (int)LEDWorkflowCLIWrapper.Action.OkCalibrationImportedFailed)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagOkCalibrationImportedFailed), LEDMessageBoxType.Close);
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagKoCalibrationImportedFailed), LEDMessageBoxType.Close);
                    });
                }
            }
        }

        /// <summary>
        /// Asks for a target folder, then starts one background export per cabinet group, and each
        /// export writes its own file into that folder. The node selected in the tree decides which
        /// groups are exported.
        /// </summary>
        public void ExportCalibrationData()
        {
            try
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                // The folder tree in the dialog starts at the desktop.
                folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
                {
                    if (progressBar == null)
                    {
                        progressBar = new ProgressBar(
                            LanguageHelper.GetString(LanguageConstants.tagProgressMessageCalibrationSettingSaveToFile),
                            false,
                            null,
                            true);
                        if (progressBar != null)
                        {
                            // With a group node selected, every cabinet group of every sbox in
                            // every GroupInfo of GroupInfoCollection is exported, not only the
                            // selected group. Entries that are not a GroupInfo are passed over.
                            if (ApplicationVM.Instance.TreeViewVM.SelectedNode.IsGroupSelected)
                            {
                                foreach (object item in ApplicationVM.Instance.TreeViewVM.GroupInfoCollection)
                                {
                                    if (item != null && item is GroupInfo)
                                    {
                                        foreach (DeviceInfo sbox in ((GroupInfo)item).SubDevices)
                                        {
                                            foreach (DeviceInfo cabinetGroup in sbox.SubDevices)
                                            {
                                                // A new worker per cabinet group, and all of them
                                                // run at once. Each adds one to progressBarCount, so
                                                // the completion handler can tell when the last one
                                                // ends.
                                                using (var bgworker_ExportBackgroundWorker = new BackgroundWorker())
                                                {
                                                    bgworker_ExportBackgroundWorker.DoWork += bgworker_ExportBackgroundWorker_DoWork;
                                                    bgworker_ExportBackgroundWorker.RunWorkerCompleted += bgworker_ExportBackgroundWorker_RunWorkerCompleted;
                                                    // Each worker receives the cabinet group and the
                                                    // folder path; the sbox is taken later from the
                                                    // group's Parent.
                                                    List<object> inputData = new List<object>() { cabinetGroup, folderBrowserDialog.SelectedPath };
                                                    bgworker_ExportBackgroundWorker.RunWorkerAsync(inputData);
                                                    progressBarCount++;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (ApplicationVM.Instance.TreeViewVM.SelectedNode.IsTizenSBox)
                            {
                                // Exports each cabinet group under the selected sbox.
                                foreach (DeviceInfo cabinetGroup in ApplicationVM.Instance.TreeViewVM.SelectedNode.SubDevices)
                                {
                                    using (var bgworker_ExportBackgroundWorker = new BackgroundWorker())
                                    {
                                        bgworker_ExportBackgroundWorker.DoWork += bgworker_ExportBackgroundWorker_DoWork;
                                        bgworker_ExportBackgroundWorker.RunWorkerCompleted += bgworker_ExportBackgroundWorker_RunWorkerCompleted;
                                        List<object> inputData = new List<object>() { cabinetGroup, folderBrowserDialog.SelectedPath };
                                        bgworker_ExportBackgroundWorker.RunWorkerAsync(inputData);
                                        progressBarCount++;
                                    }
                                }
                            }
                            else
                            {
                                // Any other node is passed on as the cabinet group itself. Its
                                // Parent (a top-level sbox is its own) then serves as the sbox,
                                // and its sub-devices as the cabinets.
                                using (var bgworker_ExportBackgroundWorker = new BackgroundWorker())
                                {
                                    bgworker_ExportBackgroundWorker.DoWork += bgworker_ExportBackgroundWorker_DoWork;
                                    bgworker_ExportBackgroundWorker.RunWorkerCompleted += bgworker_ExportBackgroundWorker_RunWorkerCompleted;
                                    List<object> inputData = new List<object>() { ApplicationVM.Instance.TreeViewVM.SelectedNode, folderBrowserDialog.SelectedPath };
                                    bgworker_ExportBackgroundWorker.RunWorkerAsync(inputData);
                                    progressBarCount++;
                                }
                            }

                            if (progressBarCount > 0)
                            {
                                progressBar.ShowProgress();
                            }
                            else
                            {
                                progressBar = null;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Reports errors raised while the export is being started. Errors inside a worker
                // come back through that worker's result instead.
                LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagErrorExportCalibrationData));
            }
        }

        /// <summary>
        /// Runs on a worker thread for one cabinet group. It exports only the cabinets selected in
        /// the viewport, because exportAllCabinets is false, and logs start, outcome and end
        /// against the group's address.
        /// </summary>
        private void bgworker_ExportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> inputData = e.Argument as List<object>;
            DeviceInfo deviceInfoCabinetGroup = inputData[0] as DeviceInfo;
            string folderPath = inputData[1] as string;
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, FormattableString.Invariant($"Export calibration data start."), true);
            // The group's Parent is passed as the sbox; its name and address go into the file
            // name, and its address is used for most device reads.
            e.Result = ExportCalibrationDataSync(deviceInfoCabinetGroup.Parent, deviceInfoCabinetGroup, folderPath, false);
            if (e.Result != null)
            {
                if ((bool)e.Result)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, FormattableString.Invariant($"{LanguageHelper.GetString(LanguageConstants.tagSuccessfullyCreatedCalibrationDataFile)}"), true);
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, FormattableString.Invariant($"{LanguageHelper.GetString(LanguageConstants.tagErrorExportCalibrationData)}"), true);
                }
            }
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, FormattableString.Invariant($"Export calibration data end."), true);
        }

        /// <summary>
        /// Runs once per export worker. Only the last to finish closes the bar and, if its own
        /// result is true, shows the success message, so the success message depends on whichever
        /// worker ends last.
        /// </summary>
        private void bgworker_ExportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBarCount--;
            if (progressBarCount <= 0)
            {
                CommonHelper.SetDefaultCursor();
                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                }
                // Only the result of the worker that ends last is tested here; earlier successes
                // show no message.
                if (e.Result != null && ((bool)e.Result))
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagSuccessfullyCreatedCalibrationDataFile), LEDMessageBoxType.Close);
                    });
                }
            }
            // This test sits outside the count check, so every false result shows the error
            // message as soon as its worker ends, even while others are still running.
            if (e.Result != null && !(bool)e.Result)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    LEDMessageBox.Show(LanguageHelper.GetString(LanguageConstants.tagErrorExportCalibrationData), LEDMessageBoxType.Close);
                });
            }
        }

        /// <summary>
        /// Writes one tagged text file for the cabinets of one group, in the format
        /// ImportCalibrationData parses, and returns true when it finishes without an exception.
        /// With exportAllCabinets false only cabinets with IsSelectedInViewPort are written. If
        /// none are selected, the file is still created and stays empty.
        /// </summary>
        public bool ExportCalibrationDataSync(DeviceInfo deviceInfoSBox, DeviceInfo deviceInfoCabinetGroup,
            string folderPath, bool exportAllCabinets)
        {
            bool exportSucceed = false;
            StreamWriter writer = null;
            try
            {
                // The name joins the prefix, the sbox name, its address, the group name, the group
                // address and a time stamp with underscores. The invariant culture keeps the stamp
                // independent of the user's locale.
                string fileName = FileConst.FILE_CALIB_NAME_PREFIX + deviceInfoSBox.Name + "_" + deviceInfoSBox.IPAddress + "_" + deviceInfoCabinetGroup.Name + "_" + deviceInfoCabinetGroup.IPAddress + "_" + DateTime.Now.ToString(FileConst.FILE_DATESTAMP_FORMAT, CultureInfo.InvariantCulture);
                // Colons are not allowed in Windows file names, so both '::' and ':' from names,
                // addresses or the stamp become spaces.
                fileName = fileName.Replace("::", " ").Replace(":", " "); // remove invalid character
                writer = new StreamWriter(folderPath + "\\" + fileName + FileConst.FILE_EXTENSION_TEXT);
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowWrapperInstance = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

                // Sorting by SetId fixes the order of cabinets in the file. The first cabinet in
                // this order also supplies the peaking state used to pick the tags.
                List<DeviceInfo> allCabinet = deviceInfoCabinetGroup.SubDevices.OrderBy(x => x.SetId).ToList();
                if (allCabinet.Count > 0)
                {
                    // Without exportAllCabinets, at least one cabinet must be selected in the
                    // viewport, otherwise no section is written.
                    if (exportAllCabinets || allCabinet.Count(x => x.IsSelectedInViewPort) > 0)
                    {
                        string strBlockRGBHighOffString = string.Empty;
                        string strBlockRGBLowOffString = string.Empty;
                        string strBlockGradationRGBString = string.Empty;
                        string strModuleRGBString = string.Empty;
                        string strModuleEdgeString = string.Empty;
                        string strCabinetRGBString = string.Empty;
                        string strFactoryCalibrationDataString = string.Empty;

                        // Block, module, and cabinet
                        foreach (DeviceInfo deviceInfoCabinet in allCabinet)
                        {
                            // The cancel flag of the shared progress bar view model is checked
                            // before each cabinet; once it is set, the method returns false at the
                            // next cabinet.
                            if (!ApplicationVM.Instance.ProgressBarVM.CancelTask)
                            {
                                // Only cabinets that report AliveStatus are exported; the others
                                // are left out without a message.
                                if (deviceInfoCabinet.AliveStatus && (exportAllCabinets || deviceInfoCabinet.IsSelectedInViewPort))
                                {
                                    // Block data has one header and 12 rows per module in both the
                                    // high and the low section. High values go to one string and
                                    // low values to the other, so the two sections keep matching
                                    // groups.
                                    if (deviceInfoCabinet.BlockRGBCCSupported)
                                    {
                                        for (int i = 1; i <= deviceInfoCabinet.ModuleCount; i++)
                                        {
                                            // Block and gradation data are read per module through
                                            // (ManagedModuleID)i, a direct cast of the module
                                            // number.
                                            ManagedBlockCalibrationData managedBlockCalibrationData = ledWorkflowWrapperInstance.GetBlockCalibrationData(deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, (ManagedModuleID)i);
                                            // Only the eCX4B series writes the ZoneId= prefix.
                                            // Other series leave it out, and the parser then
                                            // stores -1 as the zone.
                                            if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                                            {
                                                strBlockRGBHighOffString += TagDeviceInfoZoneId + deviceInfoCabinet.ZoneId.ToString() + ", ";
                                                strBlockRGBLowOffString += TagDeviceInfoZoneId + deviceInfoCabinet.ZoneId.ToString() + ", ";
                                            }
                                            // The CC flag comes from the cabinet's cached
                                            // BlockRGBCC and is written as a number by
                                            // Convert.ToInt32. The parser treats it as on only
                                            // when the line ends in '1'.
                                            strBlockRGBHighOffString += FormattableString.Invariant($"CabinetId={deviceInfoCabinet.SetId}, ModuleId={i}, CC={Convert.ToInt32(deviceInfoCabinet.BlockRGBCC)}\r\n");
                                            strBlockRGBLowOffString += FormattableString.Invariant($"CabinetId={deviceInfoCabinet.SetId}, ModuleId={i}, CC={Convert.ToInt32(deviceInfoCabinet.BlockRGBCC)}\r\n");
                                            // Each row holds one block's nine values, in the field
                                            // order from ...RR to ...BB, the same order the import
                                            // writes back into the block parameter array.
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock1RRHigh}, {managedBlockCalibrationData.m_nBlock1RGHigh}, {managedBlockCalibrationData.m_nBlock1RBHigh}, {managedBlockCalibrationData.m_nBlock1GRHigh}, {managedBlockCalibrationData.m_nBlock1GGHigh}, {managedBlockCalibrationData.m_nBlock1GBHigh}, {managedBlockCalibrationData.m_nBlock1BRHigh}, {managedBlockCalibrationData.m_nBlock1BGHigh}, {managedBlockCalibrationData.m_nBlock1BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock1RRLow}, {managedBlockCalibrationData.m_nBlock1RGLow}, {managedBlockCalibrationData.m_nBlock1RBLow}, {managedBlockCalibrationData.m_nBlock1GRLow}, {managedBlockCalibrationData.m_nBlock1GGLow}, {managedBlockCalibrationData.m_nBlock1GBLow}, {managedBlockCalibrationData.m_nBlock1BRLow}, {managedBlockCalibrationData.m_nBlock1BGLow}, {managedBlockCalibrationData.m_nBlock1BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock2RRHigh}, {managedBlockCalibrationData.m_nBlock2RGHigh}, {managedBlockCalibrationData.m_nBlock2RBHigh}, {managedBlockCalibrationData.m_nBlock2GRHigh}, {managedBlockCalibrationData.m_nBlock2GGHigh}, {managedBlockCalibrationData.m_nBlock2GBHigh}, {managedBlockCalibrationData.m_nBlock2BRHigh}, {managedBlockCalibrationData.m_nBlock2BGHigh}, {managedBlockCalibrationData.m_nBlock2BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock2RRLow}, {managedBlockCalibrationData.m_nBlock2RGLow}, {managedBlockCalibrationData.m_nBlock2RBLow}, {managedBlockCalibrationData.m_nBlock2GRLow}, {managedBlockCalibrationData.m_nBlock2GGLow}, {managedBlockCalibrationData.m_nBlock2GBLow}, {managedBlockCalibrationData.m_nBlock2BRLow}, {managedBlockCalibrationData.m_nBlock2BGLow}, {managedBlockCalibrationData.m_nBlock2BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock3RRHigh}, {managedBlockCalibrationData.m_nBlock3RGHigh}, {managedBlockCalibrationData.m_nBlock3RBHigh}, {managedBlockCalibrationData.m_nBlock3GRHigh}, {managedBlockCalibrationData.m_nBlock3GGHigh}, {managedBlockCalibrationData.m_nBlock3GBHigh}, {managedBlockCalibrationData.m_nBlock3BRHigh}, {managedBlockCalibrationData.m_nBlock3BGHigh}, {managedBlockCalibrationData.m_nBlock3BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock3RRLow}, {managedBlockCalibrationData.m_nBlock3RGLow}, {managedBlockCalibrationData.m_nBlock3RBLow}, {managedBlockCalibrationData.m_nBlock3GRLow}, {managedBlockCalibrationData.m_nBlock3GGLow}, {managedBlockCalibrationData.m_nBlock3GBLow}, {managedBlockCalibrationData.m_nBlock3BRLow}, {managedBlockCalibrationData.m_nBlock3BGLow}, {managedBlockCalibrationData.m_nBlock3BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock4RRHigh}, {managedBlockCalibrationData.m_nBlock4RGHigh}, {managedBlockCalibrationData.m_nBlock4RBHigh}, {managedBlockCalibrationData.m_nBlock4GRHigh}, {managedBlockCalibrationData.m_nBlock4GGHigh}, {managedBlockCalibrationData.m_nBlock4GBHigh}, {managedBlockCalibrationData.m_nBlock4BRHigh}, {managedBlockCalibrationData.m_nBlock4BGHigh}, {managedBlockCalibrationData.m_nBlock4BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock4RRLow}, {managedBlockCalibrationData.m_nBlock4RGLow}, {managedBlockCalibrationData.m_nBlock4RBLow}, {managedBlockCalibrationData.m_nBlock4GRLow}, {managedBlockCalibrationData.m_nBlock4GGLow}, {managedBlockCalibrationData.m_nBlock4GBLow}, {managedBlockCalibrationData.m_nBlock4BRLow}, {managedBlockCalibrationData.m_nBlock4BGLow}, {managedBlockCalibrationData.m_nBlock4BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock5RRHigh}, {managedBlockCalibrationData.m_nBlock5RGHigh}, {managedBlockCalibrationData.m_nBlock5RBHigh}, {managedBlockCalibrationData.m_nBlock5GRHigh}, {managedBlockCalibrationData.m_nBlock5GGHigh}, {managedBlockCalibrationData.m_nBlock5GBHigh}, {managedBlockCalibrationData.m_nBlock5BRHigh}, {managedBlockCalibrationData.m_nBlock5BGHigh}, {managedBlockCalibrationData.m_nBlock5BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock5RRLow}, {managedBlockCalibrationData.m_nBlock5RGLow}, {managedBlockCalibrationData.m_nBlock5RBLow}, {managedBlockCalibrationData.m_nBlock5GRLow}, {managedBlockCalibrationData.m_nBlock5GGLow}, {managedBlockCalibrationData.m_nBlock5GBLow}, {managedBlockCalibrationData.m_nBlock5BRLow}, {managedBlockCalibrationData.m_nBlock5BGLow}, {managedBlockCalibrationData.m_nBlock5BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock6RRHigh}, {managedBlockCalibrationData.m_nBlock6RGHigh}, {managedBlockCalibrationData.m_nBlock6RBHigh}, {managedBlockCalibrationData.m_nBlock6GRHigh}, {managedBlockCalibrationData.m_nBlock6GGHigh}, {managedBlockCalibrationData.m_nBlock6GBHigh}, {managedBlockCalibrationData.m_nBlock6BRHigh}, {managedBlockCalibrationData.m_nBlock6BGHigh}, {managedBlockCalibrationData.m_nBlock6BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock6RRLow}, {managedBlockCalibrationData.m_nBlock6RGLow}, {managedBlockCalibrationData.m_nBlock6RBLow}, {managedBlockCalibrationData.m_nBlock6GRLow}, {managedBlockCalibrationData.m_nBlock6GGLow}, {managedBlockCalibrationData.m_nBlock6GBLow}, {managedBlockCalibrationData.m_nBlock6BRLow}, {managedBlockCalibrationData.m_nBlock6BGLow}, {managedBlockCalibrationData.m_nBlock6BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock7RRHigh}, {managedBlockCalibrationData.m_nBlock7RGHigh}, {managedBlockCalibrationData.m_nBlock7RBHigh}, {managedBlockCalibrationData.m_nBlock7GRHigh}, {managedBlockCalibrationData.m_nBlock7GGHigh}, {managedBlockCalibrationData.m_nBlock7GBHigh}, {managedBlockCalibrationData.m_nBlock7BRHigh}, {managedBlockCalibrationData.m_nBlock7BGHigh}, {managedBlockCalibrationData.m_nBlock7BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock7RRLow}, {managedBlockCalibrationData.m_nBlock7RGLow}, {managedBlockCalibrationData.m_nBlock7RBLow}, {managedBlockCalibrationData.m_nBlock7GRLow}, {managedBlockCalibrationData.m_nBlock7GGLow}, {managedBlockCalibrationData.m_nBlock7GBLow}, {managedBlockCalibrationData.m_nBlock7BRLow}, {managedBlockCalibrationData.m_nBlock7BGLow}, {managedBlockCalibrationData.m_nBlock7BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock8RRHigh}, {managedBlockCalibrationData.m_nBlock8RGHigh}, {managedBlockCalibrationData.m_nBlock8RBHigh}, {managedBlockCalibrationData.m_nBlock8GRHigh}, {managedBlockCalibrationData.m_nBlock8GGHigh}, {managedBlockCalibrationData.m_nBlock8GBHigh}, {managedBlockCalibrationData.m_nBlock8BRHigh}, {managedBlockCalibrationData.m_nBlock8BGHigh}, {managedBlockCalibrationData.m_nBlock8BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock8RRLow}, {managedBlockCalibrationData.m_nBlock8RGLow}, {managedBlockCalibrationData.m_nBlock8RBLow}, {managedBlockCalibrationData.m_nBlock8GRLow}, {managedBlockCalibrationData.m_nBlock8GGLow}, {managedBlockCalibrationData.m_nBlock8GBLow}, {managedBlockCalibrationData.m_nBlock8BRLow}, {managedBlockCalibrationData.m_nBlock8BGLow}, {managedBlockCalibrationData.m_nBlock8BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock9RRHigh}, {managedBlockCalibrationData.m_nBlock9RGHigh}, {managedBlockCalibrationData.m_nBlock9RBHigh}, {managedBlockCalibrationData.m_nBlock9GRHigh}, {managedBlockCalibrationData.m_nBlock9GGHigh}, {managedBlockCalibrationData.m_nBlock9GBHigh}, {managedBlockCalibrationData.m_nBlock9BRHigh}, {managedBlockCalibrationData.m_nBlock9BGHigh}, {managedBlockCalibrationData.m_nBlock9BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock9RRLow}, {managedBlockCalibrationData.m_nBlock9RGLow}, {managedBlockCalibrationData.m_nBlock9RBLow}, {managedBlockCalibrationData.m_nBlock9GRLow}, {managedBlockCalibrationData.m_nBlock9GGLow}, {managedBlockCalibrationData.m_nBlock9GBLow}, {managedBlockCalibrationData.m_nBlock9BRLow}, {managedBlockCalibrationData.m_nBlock9BGLow}, {managedBlockCalibrationData.m_nBlock9BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock10RRHigh}, {managedBlockCalibrationData.m_nBlock10RGHigh}, {managedBlockCalibrationData.m_nBlock10RBHigh}, {managedBlockCalibrationData.m_nBlock10GRHigh}, {managedBlockCalibrationData.m_nBlock10GGHigh}, {managedBlockCalibrationData.m_nBlock10GBHigh}, {managedBlockCalibrationData.m_nBlock10BRHigh}, {managedBlockCalibrationData.m_nBlock10BGHigh}, {managedBlockCalibrationData.m_nBlock10BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock10RRLow}, {managedBlockCalibrationData.m_nBlock10RGLow}, {managedBlockCalibrationData.m_nBlock10RBLow}, {managedBlockCalibrationData.m_nBlock10GRLow}, {managedBlockCalibrationData.m_nBlock10GGLow}, {managedBlockCalibrationData.m_nBlock10GBLow}, {managedBlockCalibrationData.m_nBlock10BRLow}, {managedBlockCalibrationData.m_nBlock10BGLow}, {managedBlockCalibrationData.m_nBlock10BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock11RRHigh}, {managedBlockCalibrationData.m_nBlock11RGHigh}, {managedBlockCalibrationData.m_nBlock11RBHigh}, {managedBlockCalibrationData.m_nBlock11GRHigh}, {managedBlockCalibrationData.m_nBlock11GGHigh}, {managedBlockCalibrationData.m_nBlock11GBHigh}, {managedBlockCalibrationData.m_nBlock11BRHigh}, {managedBlockCalibrationData.m_nBlock11BGHigh}, {managedBlockCalibrationData.m_nBlock11BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock11RRLow}, {managedBlockCalibrationData.m_nBlock11RGLow}, {managedBlockCalibrationData.m_nBlock11RBLow}, {managedBlockCalibrationData.m_nBlock11GRLow}, {managedBlockCalibrationData.m_nBlock11GGLow}, {managedBlockCalibrationData.m_nBlock11GBLow}, {managedBlockCalibrationData.m_nBlock11BRLow}, {managedBlockCalibrationData.m_nBlock11BGLow}, {managedBlockCalibrationData.m_nBlock11BBLow}\r\n");
                                            strBlockRGBHighOffString += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock12RRHigh}, {managedBlockCalibrationData.m_nBlock12RGHigh}, {managedBlockCalibrationData.m_nBlock12RBHigh}, {managedBlockCalibrationData.m_nBlock12GRHigh}, {managedBlockCalibrationData.m_nBlock12GGHigh}, {managedBlockCalibrationData.m_nBlock12GBHigh}, {managedBlockCalibrationData.m_nBlock12BRHigh}, {managedBlockCalibrationData.m_nBlock12BGHigh}, {managedBlockCalibrationData.m_nBlock12BBHigh}\r\n");
                                            strBlockRGBLowOffString  += FormattableString.Invariant($"{managedBlockCalibrationData.m_nBlock12RRLow}, {managedBlockCalibrationData.m_nBlock12RGLow}, {managedBlockCalibrationData.m_nBlock12RBLow}, {managedBlockCalibrationData.m_nBlock12GRLow}, {managedBlockCalibrationData.m_nBlock12GGLow}, {managedBlockCalibrationData.m_nBlock12GBLow}, {managedBlockCalibrationData.m_nBlock12BRLow}, {managedBlockCalibrationData.m_nBlock12BGLow}, {managedBlockCalibrationData.m_nBlock12BBLow}\r\n");
                                        }
                                    }
                                    // Gradation data has one header per module followed by 4 rows,
                                    // which together cover all 12 blocks.
                                    if (deviceInfoCabinet.BlockGradationRGBCCSupported)
                                    {
                                        for (int i = 1; i <= deviceInfoCabinet.ModuleCount; i++)
                                        {
                                            ManagedBlockCalibrationGradationData managedBlockCalibrationGradationData = ledWorkflowWrapperInstance.GetBlockCalibrationGradationData(deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, (ManagedModuleID)i);
                                            if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                                            {
                                                strBlockGradationRGBString += TagDeviceInfoZoneId + deviceInfoCabinet.ZoneId.ToString() + ", ";
                                            }
                                            strBlockGradationRGBString += FormattableString.Invariant($"CabinetId={deviceInfoCabinet.SetId}, ModuleId={i}, CC={Convert.ToInt32(deviceInfoCabinet.BlockGradationRGBCC)}\r\n");
                                            // Each line takes three blocks with their R, G and B
                                            // values, so four lines cover all 12 blocks. That
                                            // matches the four rows per header the parser counts
                                            // and the three-blocks-per-row packing the import
                                            // worker unpacks.
                                            strBlockGradationRGBString += FormattableString.Invariant($"{managedBlockCalibrationGradationData.m_nBlock1GradationR}, {managedBlockCalibrationGradationData.m_nBlock1GradationG}, {managedBlockCalibrationGradationData.m_nBlock1GradationB}, {managedBlockCalibrationGradationData.m_nBlock2GradationR}, {managedBlockCalibrationGradationData.m_nBlock2GradationG}, {managedBlockCalibrationGradationData.m_nBlock2GradationB}, {managedBlockCalibrationGradationData.m_nBlock3GradationR}, {managedBlockCalibrationGradationData.m_nBlock3GradationG}, {managedBlockCalibrationGradationData.m_nBlock3GradationB}\r\n");
                                            strBlockGradationRGBString += FormattableString.Invariant($"{managedBlockCalibrationGradationData.m_nBlock4GradationR}, {managedBlockCalibrationGradationData.m_nBlock4GradationG}, {managedBlockCalibrationGradationData.m_nBlock4GradationB}, {managedBlockCalibrationGradationData.m_nBlock5GradationR}, {managedBlockCalibrationGradationData.m_nBlock5GradationG}, {managedBlockCalibrationGradationData.m_nBlock5GradationB}, {managedBlockCalibrationGradationData.m_nBlock6GradationR}, {managedBlockCalibrationGradationData.m_nBlock6GradationG}, {managedBlockCalibrationGradationData.m_nBlock6GradationB}\r\n");
                                            strBlockGradationRGBString += FormattableString.Invariant($"{managedBlockCalibrationGradationData.m_nBlock7GradationR}, {managedBlockCalibrationGradationData.m_nBlock7GradationG}, {managedBlockCalibrationGradationData.m_nBlock7GradationB}, {managedBlockCalibrationGradationData.m_nBlock8GradationR}, {managedBlockCalibrationGradationData.m_nBlock8GradationG}, {managedBlockCalibrationGradationData.m_nBlock8GradationB}, {managedBlockCalibrationGradationData.m_nBlock9GradationR}, {managedBlockCalibrationGradationData.m_nBlock9GradationG}, {managedBlockCalibrationGradationData.m_nBlock9GradationB}\r\n");
                                            strBlockGradationRGBString += FormattableString.Invariant($"{managedBlockCalibrationGradationData.m_nBlock10GradationR}, {managedBlockCalibrationGradationData.m_nBlock10GradationG}, {managedBlockCalibrationGradationData.m_nBlock10GradationB}, {managedBlockCalibrationGradationData.m_nBlock11GradationR}, {managedBlockCalibrationGradationData.m_nBlock11GradationG}, {managedBlockCalibrationGradationData.m_nBlock11GradationB}, {managedBlockCalibrationGradationData.m_nBlock12GradationR}, {managedBlockCalibrationGradationData.m_nBlock12GradationG}, {managedBlockCalibrationGradationData.m_nBlock12GradationB}\r\n");
                                        }
                                    }
                                    // load module RGB
                                    ManagedModuleCalibrationData managedModuleCalibrationData = ledWorkflowWrapperInstance.GetModuleCalibrationData(DeviceInfoHelper.GetDeviceInfoParent(deviceInfoCabinet.IPAddress).IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, true, deviceInfoCabinet.ModuleECSupported);

                                    // Module data is read once per cabinet, through the address of
                                    // the cabinet's parent device, and a module section is written
                                    // for every exported cabinet whatever its support flags. The
                                    // edge values below come from the same read.
                                    if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                                    {
                                        strModuleRGBString += TagDeviceInfoZoneId + deviceInfoCabinet.ZoneId.ToString() + ", ";
                                    }
                                    // Module sections have one header per cabinet, without a
                                    // ModuleId, followed by one row per module in module order, as
                                    // the import worker expects.
                                    strModuleRGBString += FormattableString.Invariant($"CabinetId={deviceInfoCabinet.SetId}, CC={Convert.ToInt32(deviceInfoCabinet.ModuleRGBCC)}\r\n");

                                    // Rows are indexed from 0 here, so row j belongs to module j +
                                    // 1.
                                    for (int j = 0; j < deviceInfoCabinet.ModuleCount; j++)
                                    {
                                        strModuleRGBString += FormattableString.Invariant($"{managedModuleCalibrationData.m_nModuleRR[j]}, {managedModuleCalibrationData.m_nModuleRG[j]}, {managedModuleCalibrationData.m_nModuleRB[j]}, {managedModuleCalibrationData.m_nModuleGR[j]}, {managedModuleCalibrationData.m_nModuleGG[j]}, {managedModuleCalibrationData.m_nModuleGB[j]}, {managedModuleCalibrationData.m_nModuleBR[j]}, {managedModuleCalibrationData.m_nModuleBG[j]}, {managedModuleCalibrationData.m_nModuleBB[j]}\r\n");
                                    }
                                    // Edge rows are written only for cabinets with
                                    // ModuleECSupported, four values each: top, left, bottom,
                                    // right.
                                    if (deviceInfoCabinet.ModuleECSupported)
                                    {
                                        // Module edge
                                        if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                                        {
                                            strModuleEdgeString += TagDeviceInfoZoneId + deviceInfoCabinet.ZoneId.ToString() + ", ";
                                        }
                                        strModuleEdgeString += FormattableString.Invariant($"CabinetId={deviceInfoCabinet.SetId}, CC={Convert.ToInt32(deviceInfoCabinet.ModuleEC)}\r\n");
                                        for (int i = 0; i < deviceInfoCabinet.ModuleCount; i++)
                                        {
                                            strModuleEdgeString += FormattableString.Invariant($"{managedModuleCalibrationData.m_nModuleECTop[i]}, {managedModuleCalibrationData.m_nModuleECLeft[i]}, {managedModuleCalibrationData.m_nModuleECBottom[i]}, {managedModuleCalibrationData.m_nModuleECRight[i]}\r\n");
                                        }
                                    }
                                    // Cabinet section: a header and a single row of nine values,
                                    // the exact two-line group the parser and the worker expect.
                                    if (deviceInfoCabinet.CabinetRGBCCSupported)
                                    {
                                        // load cabinet RGB
                                        if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                                        {
                                            strCabinetRGBString += TagDeviceInfoZoneId + deviceInfoCabinet.ZoneId.ToString() + ", ";
                                        }
                                        strCabinetRGBString += FormattableString.Invariant($"CabinetId={deviceInfoCabinet.SetId}, CC={Convert.ToInt32(deviceInfoCabinet.CabinetRGBCC)}\r\n");
                                        // Read only for cabinets with CabinetRGBCCSupported,
                                        // unlike the factory values below, which are read for
                                        // every exported cabinet.
                                        ManagedCabinetCalibrationData managedCabinetCalibrationData = ledWorkflowWrapperInstance.GetCabinetCalibrationData(deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                        strCabinetRGBString += FormattableString.Invariant($"{managedCabinetCalibrationData.m_nCabinetRR}, {managedCabinetCalibrationData.m_nCabinetRG}, {managedCabinetCalibrationData.m_nCabinetRB}, {managedCabinetCalibrationData.m_nCabinetGR}, {managedCabinetCalibrationData.m_nCabinetGG}, {managedCabinetCalibrationData.m_nCabinetGB}, {managedCabinetCalibrationData.m_nCabinetBR}, {managedCabinetCalibrationData.m_nCabinetBG}, {managedCabinetCalibrationData.m_nCabinetBB}\r\n");
                                    }
                                    // load factory cabinet RGB
                                    if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                                    {
                                        strFactoryCalibrationDataString += TagDeviceInfoZoneId + deviceInfoCabinet.ZoneId.ToString() + ", ";
                                    }
                                    // The factory header reuses the CabinetRGBCC flag. The
                                    // importer accepts this section but never reads its lines.
                                    strFactoryCalibrationDataString += FormattableString.Invariant($"CabinetId={deviceInfoCabinet.SetId}, CC={Convert.ToInt32(deviceInfoCabinet.CabinetRGBCC)}\r\n");
                                    ManagedFactoryCabinetCalibrationData managedFactoryCabinetCalibrationData = ledWorkflowWrapperInstance.GetFactoryCabinetCalibrationData(deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                    strFactoryCalibrationDataString += FormattableString.Invariant($"{managedFactoryCabinetCalibrationData.m_nCabinetRR}, {managedFactoryCabinetCalibrationData.m_nCabinetRG}, {managedFactoryCabinetCalibrationData.m_nCabinetRB}, {managedFactoryCabinetCalibrationData.m_nCabinetGR}, {managedFactoryCabinetCalibrationData.m_nCabinetGG}, {managedFactoryCabinetCalibrationData.m_nCabinetGB}, {managedFactoryCabinetCalibrationData.m_nCabinetBR}, {managedFactoryCabinetCalibrationData.m_nCabinetBG}, {managedFactoryCabinetCalibrationData.m_nCabinetBB}\r\n");
                                }
                            }
                            else
                            {
                                writer.Close();
                                writer = null;
                                return false;
                            }
                        }

                        // Write to files
                        bool isPeakingEnabled = false;
                        // The peaking state is read once, from the first cabinet by SetId, even
                        // when that cabinet was not exported. It picks the peak or plain tags for
                        // the gradation, module RGB and cabinet sections; block and edge sections
                        // have no peak variant.
                        ledWorkflowWrapperInstance.GetCabinetSetting(
                            ManagedCabinetSettingCommand.GetDynamicPeaking,
                            deviceInfoSBox.IPAddress,
                            allCabinet[0].IPAddress,
                            allCabinet[0].ZoneId,
                            allCabinet[0].SetId);

                        ManagedCabinetData cabinetData = ledWorkflowWrapperInstance.GetCabinetData(
                            deviceInfoSBox.IPAddress,
                            allCabinet[0].IPAddress,
                            allCabinet[0].ZoneId,
                            allCabinet[0].SetId);
                        if (cabinetData != null)
                        {
                            if (cabinetData.DynamicPeaking == 0)
                            {
                                isPeakingEnabled = false;
                            }
                            else
                            {
                                isPeakingEnabled = true;
                            }
                        }

                        // Only sections that hold text are written, in this fixed order: block
                        // high, block low, gradation, module RGB, edge, cabinet, factory. The
                        // importer accepts the sections in any order.
                        if (!string.IsNullOrWhiteSpace(strBlockRGBHighOffString))
                        {
                            strBlockRGBHighOffString = tagBlockRGBHighStart + "\r\n" + strBlockRGBHighOffString + tagBlockRGBHighEnd;
                            // Each section ends with its end tag followed by WriteLine's newline,
                            // so the next start tag begins on a line of its own.
                            writer.WriteLine(strBlockRGBHighOffString);
                        }
                        if (!string.IsNullOrWhiteSpace(strBlockRGBLowOffString))
                        {
                            strBlockRGBLowOffString = tagBlockRGBLowStart + "\r\n" + strBlockRGBLowOffString + tagBlockRGBLowEnd;
                            writer.WriteLine(strBlockRGBLowOffString);
                        }
                        if (!string.IsNullOrWhiteSpace(strBlockGradationRGBString))
                        {
                            // The tag chosen here decides which list the file's gradation rows go
                            // to on import, and so whether they are sent under the peaking state
                            // the device has at that time.
                            if (isPeakingEnabled)
                            {
                                strBlockGradationRGBString = tagBlockGradationPeakStart + "\r\n" + strBlockGradationRGBString + tagBlockGradationPeakEnd;
                                writer.WriteLine(strBlockGradationRGBString);
                            }
                            else
                            {
                                strBlockGradationRGBString = tagBlockGradationStart + "\r\n" + strBlockGradationRGBString + tagBlockGradationEnd;
                                writer.WriteLine(strBlockGradationRGBString);
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(strModuleRGBString))
                        {
                            if (isPeakingEnabled)
                            {
                                strModuleRGBString = tagModuleRGBPeakStart + "\r\n" + strModuleRGBString + tagModuleRGBPeakEnd;
                                writer.WriteLine(strModuleRGBString);
                            }
                            else
                            {
                                strModuleRGBString = tagModuleRGBStart + "\r\n" + strModuleRGBString + tagModuleRGBEnd;
                                writer.WriteLine(strModuleRGBString);
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(strModuleEdgeString))
                        {
                            strModuleEdgeString = tagModuleEdgeStart + "\r\n" + strModuleEdgeString + tagModuleEdgeEnd;
                            writer.WriteLine(strModuleEdgeString);
                        }
                        if (!string.IsNullOrWhiteSpace(strCabinetRGBString))
                        {
                            if (isPeakingEnabled)
                            {
                                strCabinetRGBString = tagCabinetRGBPeakStart + "\r\n" + strCabinetRGBString + tagCabinetRGBPeakEnd;
                                writer.WriteLine(strCabinetRGBString);
                            }
                            else
                            {
                                strCabinetRGBString = tagCabinetRGBStart + "\r\n" + strCabinetRGBString + tagCabinetRGBEnd;
                                writer.WriteLine(strCabinetRGBString);
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(strFactoryCalibrationDataString))
                        {
                            strFactoryCalibrationDataString = tagFactoryCabinetRGBStart + "\r\n" + strFactoryCalibrationDataString + tagFactoryCabinetRGBEnd;
                            // Write adds no newline, so the file ends with the factory end tag;
                            // the importer's Trim would remove a trailing newline anyway.
                            writer.Write(strFactoryCalibrationDataString);
                        }
                    }
                }
                // Also reached when nothing was selected, so an empty file still counts as
                // success.
                exportSucceed = true;
            }
            catch
            {
                exportSucceed = false;
            }

            // Closing after the catch releases the file whether or not writing failed.
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
            return exportSucceed;
        }

        #region Update UI render
        /// <summary>
        /// Raises change notifications for the two derived properties, which raise none of their
        /// own. It has to be called after checkbox changes for listeners to see their new values.
        /// </summary>
        public void UpdateUI()
        {
            // Update the status of "All" check box
            NotifyPropertyChanged("IsSelectAllChecked");
            NotifyPropertyChanged("IsOkEnabled");
        }

        /// <summary>
        /// Returns whether a checkbox may take the new value. Turning a flag off, or turning it on
        /// while no warning is armed, is always allowed. Otherwise a Yes/No box asks: Yes allows
        /// the change and disarms the warning for all further checkboxes, and No refuses it.
        /// </summary>
        private bool ShowWarningMessagePopup(bool value)
        {
            bool ret = true;
            if (value == true && ShowWarningMessage)
            {
                // Only a Yes answer disarms the warning; any other result counts as a refusal.
                if (LEDMessageBox.Show("Note: Please be aware that after checking the new calibration item, its CC might be turned on after importing.", LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
                {
                    ShowWarningMessage = false;
                }
                else
                {
                    ret = false;
                }
            }
            return ret;
        }
        #endregion Update UI render

        #region Support functions
        #region Support functions for NotifyPropertyChanged
        /// <summary>
        /// Raises PropertyChanged for the given name when there are subscribers.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Support functions for NotifyPropertyChanged
        #endregion Support functions

        #region Check parsing calibration file
        /// <summary>
        /// The label the parser strips from header lines and the exporter writes for the eCX4B
        /// series.
        /// </summary>
        private const string TagDeviceInfoZoneId = "ZoneId=";

        /// <summary>
        /// Tag strings must match whole trimmed lines exactly, case included. They are static, so
        /// they are already set when the instance initializer of supportedTags runs during
        /// construction.
        /// </summary>
        private static string tagBlockRGBHighStart = "<BlockRGBHigh>";
        private static string tagBlockRGBHighEnd = "</BlockRGBHigh>";
        private static string tagBlockRGBLowStart = "<BlockRGBLow>";
        private static string tagBlockRGBLowEnd = "</BlockRGBLow>";
        private static string tagBlockGradationStart = "<GradationRGB>";
        private static string tagBlockGradationEnd = "</GradationRGB>";
        private static string tagBlockGradationPeakStart = "<GradationRGB-PEAK>";
        private static string tagBlockGradationPeakEnd = "</GradationRGB-PEAK>";
        private static string tagModuleRGBStart = "<ModuleRGB>";
        private static string tagModuleRGBEnd = "</ModuleRGB>";
        private static string tagModuleRGBPeakStart = "<ModuleRGB-PEAK>";
        private static string tagModuleRGBPeakEnd = "</ModuleRGB-PEAK>";
        private static string tagModuleEdgeStart = "<ModuleEdge>";
        private static string tagModuleEdgeEnd = "</ModuleEdge>";
        private static string tagCabinetRGBStart = "<CabinetRGB>";
        private static string tagCabinetRGBEnd = "</CabinetRGB>";
        private static string tagCabinetRGBPeakStart = "<CabinetRGB-PEAK>";
        private static string tagCabinetRGBPeakEnd = "</CabinetRGB-PEAK>";
        private static string tagFactoryCabinetRGBStart = "<FactoryCabinetRGB>";
        private static string tagFactoryCabinetRGBEnd = "</FactoryCabinetRGB>";

        /// <summary>
        /// Every start and end tag. A trimmed line found in this list is handled as a tag and never
        /// as data.
        /// </summary>
        private List<string> supportedTags = new List<string>()
        {
            tagBlockRGBHighStart,
            tagBlockRGBHighEnd,
            tagBlockRGBLowStart,
            tagBlockRGBLowEnd,
            tagBlockGradationStart,
            tagBlockGradationEnd,
            tagBlockGradationPeakStart,
            tagBlockGradationPeakEnd,
            tagModuleRGBStart,
            tagModuleRGBEnd,
            tagModuleRGBPeakStart,
            tagModuleRGBPeakEnd,
            tagModuleEdgeStart,
            tagModuleEdgeEnd,
            tagCabinetRGBStart,
            tagCabinetRGBEnd,
            tagCabinetRGBPeakStart,
            tagCabinetRGBPeakEnd,
            tagFactoryCabinetRGBStart,
            tagFactoryCabinetRGBEnd,
        };
        #endregion Check parsing calibration file
    }
}
