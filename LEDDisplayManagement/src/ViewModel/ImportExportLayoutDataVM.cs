/*
 * Moves a cabinet layout between the current cabinet group and a CSV file. ImportLayoutData parses
 * the file on the UI thread into [zone, set, x, y] rows. A background worker then finds each
 * matching alive, connected panel, clamps its position with ValidateXPosCabinet and
 * ValidateYPosCabinet, and refreshes the viewport. ExportLayoutData asks for a folder, and a
 * background worker calls ExportLayoutDataSync, which writes a fixed model table beside a grid of
 * set IDs and a per-panel description list. The progressBar field is shared by both paths: while
 * it is set, a second start does nothing, and each completed handler closes it, clears it and
 * shows the result message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Dynamic;
using System.Data;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using ProgressBar = LEDDisplayManagement.Dialogs.ProgressBar;

namespace LEDDisplayManagement.ViewModel
{
    /// <summary>
    /// Holds only the progress dialog state; all work is started from ImportLayoutData or
    /// ExportLayoutData and finishes in the matching RunWorkerCompleted handler.
    /// </summary>
    public class ImportExportLayoutDataVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Progress dialog of the running import or export, null when idle. Both start methods skip
        /// their work while it is set, and only the RunWorkerCompleted handlers reset it, so one
        /// operation runs at a time.
        /// </summary>
        ProgressBar progressBar = null;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Reads the chosen CSV, builds one [zoneId, setId, x, y] entry per listed cabinet and
        /// hands the whole list to a background worker. A wrong field count or any parse failure
        /// shows the same error message and imports nothing, because positions are applied only
        /// after every row has parsed.
        /// </summary>
        public void ImportLayoutData()
        {
            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = "Files (*.csv)|*.csv";
                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (!string.IsNullOrWhiteSpace(openFileDialog1.FileName))
                    {
                        // Trim drops trailing line breaks, so the split below gives no empty last
                        // element.
                        string data = File.ReadAllText(openFileDialog1.FileName).Trim();

                        List<List<int>> list = new List<List<int>>();
                        // Lines are split on '\n' only, so each one keeps a trailing '\r' from
                        // Windows line endings; later steps trim it away.
                        string[] lines = data.Split('\n');
                        if (lines.Count() > 0)
                        {
                            // The first line carries the count after the header word, as
                            // ExportLayoutDataSync writes it, e.g. 'Cabinet
                            // Information,,,,,CabinetNumber,12'. 13 is the length of
                            // 'CabinetNumber', so Substring yields ',12\r' and the trim leaves
                            // '12'.
                            int index = lines[0].IndexOf("CabinetNumber");
                            int cabinetNumber = Int32.Parse(lines[0].Substring(index + 13).Trim(new char[] { ',', '\r' }));
                            // Everything before the description header, meaning the model table
                            // and the set ID grid, is skipped; layoutList[0] is then the header
                            // row, and the next cabinetNumber rows are the panels.
                            List<string> layoutList = lines.SkipWhile(x => !x.Contains("ID,CX,CY,CWIDTH,CHEIGHT,MWIDTH,MHEIGHT")).ToList();
                            // The file is accepted only if it holds the header plus at least
                            // cabinetNumber rows.
                            if (layoutList.Count > cabinetNumber)
                            {
                                // The ID column's offset depends on what precedes it on the row.
                                // In an exported file, the model column or its ',,,,' padding
                                // fills five fields, so layoutIndex is 5.
                                int layoutIndex = layoutList[0].Split(',').ToList().IndexOf("ID");
                                for (int i = 1; i <= cabinetNumber; i++)
                                {
                                    string[] layoutData = layoutList[i].Trim().Split(',');
                                    // A panel row must hold exactly the seven description fields
                                    // after the offset, e.g. 5 + 7 = 12 fields for an exported
                                    // file. Any other count stops the import with no position
                                    // applied.
                                    if (layoutData.Count() == (layoutIndex + 7))
                                    {
                                        List<int> layoutItem = new List<int>();
                                        // An ID like '2_7' gives zone 2 and set 7. A plain '7'
                                        // gives zone -1 and set 7, which in the worker matches
                                        // only a panel whose ZoneId is -1.
                                        string[] IDSplit = layoutData[layoutIndex].Split('_');
                                        if (IDSplit.Count() > 1)
                                        {
                                            layoutItem.Add(Int32.Parse(IDSplit[0]));
                                            layoutItem.Add(Int32.Parse(IDSplit[1]));
                                        }
                                        else
                                        {
                                            layoutItem.Add(-1);
                                            layoutItem.Add(Int32.Parse(IDSplit[0]));
                                        }
                                        // Only CX and CY are taken; the width, height and module
                                        // columns are not read on import.
                                        layoutItem.Add(Int32.Parse(layoutData[layoutIndex + 1]));
                                        layoutItem.Add(Int32.Parse(layoutData[layoutIndex + 2]));
                                        list.Add(layoutItem);
                                    }
                                    else
                                    {
                                        LEDMessageBox.Show(LanguageHelper.GetString(StringTable.ERRCODE_CABINET_DUPLICATE));
                                        return;
                                    }
                                }
                                // Skipped entirely if another import or export still holds the
                                // progress dialog.
                                if (progressBar == null)
                                {
                                    progressBar = new ProgressBar(LanguageHelper.GetString(StringTable.IMPORT_LAYOUT), syncStatus: false, updateProgressAction: null, enableCancelButton: true);
                                    if (progressBar != null)
                                    {
                                        using (BackgroundWorker bgworker = new System.ComponentModel.BackgroundWorker())
                                        {
                                            bgworker.DoWork += new DoWorkEventHandler(bgworker_ImportBackgroundWorker_DoWork);
                                            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_ImportBackgroundWorker_RunWorkerCompleted);
                                            // The parsed list is the worker argument; the worker
                                            // updates device positions on a thread-pool thread and
                                            // reports back through e.Result.
                                            bgworker.RunWorkerAsync(list);
                                            progressBar.ShowProgress();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(StringTable.ERRCODE_CABINET_DUPLICATE));
                            }
                        }
                        else
                        {
                            LEDMessageBox.Show(LanguageHelper.GetString(StringTable.ERRCODE_CABINET_DUPLICATE));
                        }
                    }
                }
                else
                {
                    return;
                }

            }
            catch (Exception)
            {
                // Any exception while reading or parsing, for example a non-numeric field, ends
                // here with the same message as a malformed file.
                LEDMessageBox.Show(LanguageHelper.GetString(StringTable.ERRCODE_CABINET_DUPLICATE));
            }
        }

        /// <summary>
        /// Applies the parsed rows to the current cabinet group and sets e.Result to one of the
        /// IMPORTEXPORTLAYOUT_RESULT codes. Any exception becomes the error code after logging, and
        /// the end entry is logged in every case.
        /// </summary>
        void bgworker_ImportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //Write Log
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress
                                        , string.Format(CultureInfo.InvariantCulture, "Import layout data start."));
                bool isImported = false;
                List<List<int>> inputData = e.Argument as List<List<int>>;
                DeviceInfo deviceInfoCabinetGroup = DeviceInfoHelper.CurrentNode;
                if (deviceInfoCabinetGroup != null && deviceInfoCabinetGroup.IsTizenSBox)
                {
                    // For this device kind the cabinets sit one level lower, under its first sub
                    // device, so that node becomes the group searched below.
                    deviceInfoCabinetGroup = deviceInfoCabinetGroup.SubDevices.FirstOrDefault<DeviceInfo>();
                }
                for (int i = 0; i < inputData.Count; i++)
                {
                    if (deviceInfoCabinetGroup != null)
                    {
                        // A row applies only to a panel matching both zone and set IDs and marked
                        // alive; rows with no such panel are skipped without an error.
                        DeviceInfo deviceInfo = deviceInfoCabinetGroup.SubDevices.FirstOrDefault<DeviceInfo>(x => x.ZoneId == inputData[i][0] && x.SetId == inputData[i][1]
                                                                                                                    && x.AliveStatus);                        
                    
                        if (deviceInfo != null && deviceInfo.ConnectionStatus)
                        {
                            isImported = true;
                            // File values are passed through the validators before they are
                            // stored, so out-of-range positions are pulled back to the allowed
                            // area.
                            deviceInfo.XPosition = ValidateXPosCabinet(inputData[i][2], deviceInfo);
                            deviceInfo.YPosition = ValidateYPosCabinet(inputData[i][3], deviceInfo);
                        }
                    }
                }
                // One connected match is enough for success. The viewport is resized and the
                // information view refreshed once after all rows, not once per panel.
                if (isImported)
                {
                    ApplicationVM.Instance.ViewPortVM.ResizeCurrentViewport();
                    ApplicationVM.Instance.RefreshInformationView();
                    //Write Log
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress
                                                                        , string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(StringTable.LOG_IMPORT_LAYOUT)));
                    e.Result = (int)IMPORTEXPORTLAYOUT_RESULT.eIMPORTLAYOUTSUCCESS;
                }
                else
                {
                    //Write Log
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress
                                                                        , string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(StringTable.LOG_IMPORT_NO_LAYOUT)));
                    e.Result = (int)IMPORTEXPORTLAYOUT_RESULT.eIMPORTLAYOUTNODATA;
                }

            }
            catch (Exception)
            {
                //Write Log
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress
                                                                    , string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(StringTable.LOG_IMPORT_EXPORT_LAYOUT_ERROR)));
                e.Result = (int)IMPORTEXPORTLAYOUT_RESULT.eIMPORTLAYOUTERROR;
            }
            //Write Log
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress
                                                                , string.Format(CultureInfo.InvariantCulture, "Import layout data end."));
        }
        /// <summary>
        /// Restores the cursor and releases the progress dialog so a new import or export may
        /// start, then shows a message chosen from the result code; a null result shows nothing.
        /// </summary>
        void bgworker_ImportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CommonHelper.SetDefaultCursor();
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
            if (e.Result != null)
            {
                if ((int)e.Result == (int)IMPORTEXPORTLAYOUT_RESULT.eIMPORTLAYOUTSUCCESS)
                {
                    // The message box is shown through the WPF application dispatcher.
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(StringTable.LOG_IMPORT_LAYOUT), LEDMessageBoxType.Close);
                    }));
                }
                else if ((int)e.Result == (int)IMPORTEXPORTLAYOUT_RESULT.eIMPORTLAYOUTNODATA)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(StringTable.LOG_IMPORT_NO_LAYOUT), LEDMessageBoxType.Close);
                    }));
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(StringTable.LOG_IMPORT_EXPORT_LAYOUT_ERROR), LEDMessageBoxType.Close);
                    }));
                }
            }
        }
        /// <summary>
        /// Asks for a target folder and starts the export worker with the selected path; cancelling
        /// the dialog or an empty path does nothing.
        /// </summary>
        public void ExportLayoutData()
        {
            try
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.RootFolder = Environment.SpecialFolder.Desktop;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrWhiteSpace(dialog.SelectedPath))
                    {
                        if (progressBar == null)
                        {
                            progressBar = new ProgressBar(LanguageHelper.GetString(StringTable.EXPORT_LAYOUT), syncStatus: false, updateProgressAction: null, enableCancelButton: true);
                            if (progressBar != null)
                            {
                                using (BackgroundWorker bgworker = new System.ComponentModel.BackgroundWorker())
                                {
                                    bgworker.DoWork += new DoWorkEventHandler(bgworker_ExportBackgroundWorker_DoWork);
                                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_ExportBackgroundWorker_RunWorkerCompleted);
                                    bgworker.RunWorkerAsync(dialog.SelectedPath);
                                    progressBar.ShowProgress();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                LEDMessageBox.Show(LanguageHelper.GetString(1706));
            }
        }
        /// <summary>
        /// Writes the file through ExportLayoutDataSync for DeviceInfoHelper.CurrentSBox and the
        /// current cabinet group, then logs the success string or string 1706 according to the
        /// boolean result.
        /// </summary>
        void bgworker_ExportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string folderPath = e.Argument.ToString();
            //Write Log
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress
                                    , string.Format(CultureInfo.InvariantCulture, "Export layout data start."));
            e.Result = ExportLayoutDataSync(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, folderPath);
            if (e.Result != null)
            {
                if ((bool)e.Result)
                {
                    //Write Log
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress
                                                                        , string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(StringTable.LOG_EXPORT_LAYOUT)));
                }
                else
                {
                    //Write Log
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress
                                                                        , string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(1706)));
                }
            }
            //Write Log
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress
                                    , string.Format(CultureInfo.InvariantCulture, "Export layout data end."));
        }
        /// <summary>
        /// Mirrors the import completion handler: it frees the progress dialog, then shows the
        /// export success message, or string 1706 for a false result.
        /// </summary>
        void bgworker_ExportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CommonHelper.SetDefaultCursor();
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
            if (e.Result != null)
            {
                if ((bool)e.Result)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(StringTable.LOG_EXPORT_LAYOUT), LEDMessageBoxType.Close);
                    }));
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(1706), LEDMessageBoxType.Close);
                    }));
                }
            }
        }

        /// <summary>
        /// Writes one CSV into folderPath, named after the box and the cabinet group plus a
        /// timestamp, and returns true once it is written. Each row joins two blocks side by side:
        /// the fixed model table fills the first five fields. From the sixth field on come a grid
        /// of set IDs and then the description list that ImportLayoutData reads back. Exceptions, a
        /// group with no alive panels or a cancel from the progress dialog return false, and the
        /// finally block closes the writer whenever it was opened.
        /// </summary>
        public bool ExportLayoutDataSync(DeviceInfo deviceInfoSBox, DeviceInfo deviceInfoCabinetGroup, string folderPath)
        {
            bool isOK = false;
            StreamWriter file = null;
            
            try
            {
                string fileName = FileConst.FILE_LAYOUT_NAME_PREFIX + deviceInfoSBox.Name + "_" + deviceInfoSBox.IPAddress + "_"
                                   + deviceInfoCabinetGroup.Name + "_" + deviceInfoCabinetGroup.IPAddress + "_" + DateTime.Now.ToString(FileConst.FILE_DATESTAMP_FORMAT, CultureInfo.InvariantCulture);
                // Colons are not allowed in Windows file names, so '::' is first collapsed to one
                // space, then any remaining ':' becomes a space.
                fileName = fileName.Replace("::", " ").Replace(":", " ");
                file = new StreamWriter(folderPath + "\\" + fileName + FileConst.FILE_EXTENSION_CSV);
                if (deviceInfoCabinetGroup != null)
                {
                    // Fixed reference rows, a header plus one row per model, each five fields wide
                    // and written unchanged into every export.
                    List<string> modelData = new List<string>();    // Cabinet Information - Model Data
                    {
                        modelData.Add("MODELNAME,PIXELPITCH,WIDTH,HEIGHT,Tcon #/cabinet");
                        modelData.Add("IF015H,1.5,320,360,1");
                        modelData.Add("IF020H,2,240,270,1");
                        modelData.Add("IF025H,2.5,192,216,1");
                        modelData.Add("IF025H-D,2.5,192,288,1");
                        modelData.Add("IF040H-D,4,120,180,1");
                        modelData.Add("IF060H-D,6,80,120,1");
                        modelData.Add("IE025R,2.5,960,540,1");
                        modelData.Add("IE040R,4,960,540,1");
                        modelData.Add("IE025R-F,2.5,240,540,1");
                        modelData.Add("IE040R-F,4,240,540,1");
                        modelData.Add("IF012J,1.2,806.4,453.6,2");
                    }
                    List<string> layoutData = new List<string>();   // Cabinet Information - Layout - Column Data
                    // Alive panels ordered top to bottom, then left to right; the column scan
                    // below starts at the smallest X among them.
                    List<DeviceInfo> deviceInfoList = deviceInfoCabinetGroup.SubDevicesAlive.OrderBy(x => x.YPosition).ThenBy(x => x.XPosition).ToList();
                    if (deviceInfoList.Count() == 0)
                    {
                        return false;
                    }
                    DeviceInfo deviceInfo = deviceInfoList[0];
                    // OrderBy is stable, so panels sharing an X stay in top-to-bottom order; this
                    // order defines the grid columns and the order of IDs inside each column.
                    List<DeviceInfo> deviceInfoListSortByXPosition = deviceInfoList.OrderBy(x => x.XPosition).ToList();
                    int start_group = 1;
                    int count = 0;
                    int ccount = 0;
                    // xpos and ZoneSetIDDict are keyed by ZoneId_SetId and read back by position
                    // with ElementAt, relying on insertion order; a repeated key throws, and the
                    // catch returns false. cabinetMap maps a 1-based column number to its panel
                    // count. cabinetIDTmp and cabinetIDTmpIndex hold, for each grid slot, the set
                    // ID text and its 1-based row number.
                    Dictionary<string, int> xpos = new Dictionary<string, int>();
                    Dictionary<int, string> cabinetIDTmp = new Dictionary<int, string>();
                    Dictionary<string, int> ZoneSetIDDict = new Dictionary<string, int>();
                    Dictionary<int, int> cabinetIDTmpIndex = new Dictionary<int, int>();
                    Dictionary<int, int> cabinetMap = new Dictionary<int, int>();
                    foreach (DeviceInfo item in deviceInfoListSortByXPosition)
                    {
                        // The progress dialog's cancel flag is polled once per panel; cancelling
                        // returns false before any line has been written.
                        if (!ApplicationVM.Instance.ProgressBarVM.CancelTask)
                        {
                            xpos.Add(item.ZoneId_SetId, item.XPosition);
                            ZoneSetIDDict.Add(item.ZoneId_SetId, item.SetId);
                        }
                        else
                        {
                            return false;
                        }
                    }

                    int start_pos = deviceInfoListSortByXPosition[0].XPosition;

                    // Groups runs of equal X into columns. Example: panels with set IDs 3 and 4 at
                    // X 0 (Y 0 and 100) and set ID 5 at X 100 give cabinetMap {1:2, 2:1} and
                    // ccount 2.
                    for (int i = 0; i < xpos.Count; i++)
                    {
                        if (xpos.ElementAt(i).Value == start_pos)
                        {
                            count++;
                        }
                        else if (xpos.ElementAt(i).Value > start_pos)
                        {
                            cabinetMap.Add(start_group, count);
                            start_group++;
                            start_pos = xpos.ElementAt(i).Value;
                            if (ccount < count)
                            {
                                ccount = count;
                            }
                            count = 1;
                        }
                    }
                    // Records the last column, which the loop only counts.
                    cabinetMap.Add(start_group, count);
                    if (ccount < count)
                    {
                        ccount = count;
                    }


                    // Allocates ccount slots per column in column-major order: slot j*ccount+i is
                    // row i+1 of column j+1, and an unfilled slot keeps the ' ,' placeholder.
                    for (int i = 0; i < cabinetMap.Count * ccount; i++)
                    {
                        cabinetIDTmp.Add(i, " ,");
                        cabinetIDTmpIndex.Add(i, 0);
                    }

                    // _count is the number of padding slots before the current column, so the slot
                    // index minus _count is the panel's position in ZoneSetIDDict; only the SetId
                    // is stored. In the example, column 1 fills slots 0 and 1 with 3 and 4, column
                    // 2 fills slot 2 with 5, slot 3 stays ' ,', and _count becomes 0 - 1 + 2 = 1.
                    int _count = 0;
                    for (int j = 0; j < cabinetMap.Count; j++)
                    {

                        if (cabinetMap.ElementAt(j).Value == ccount)
                        {
                            for (int i = 0; i < ccount; i++)
                            {
                                cabinetIDTmp[i + j * ccount] = ZoneSetIDDict.ElementAt(i + j * ccount - _count).Value.ToString();
                                cabinetIDTmpIndex[i + j * ccount] = i + 1;
                            }
                        }
                        else if (cabinetMap.ElementAt(j).Value < ccount)
                        {
                            for (int i = 0; i < cabinetMap.ElementAt(j).Value; i++)
                            {
                                cabinetIDTmp[i + j * ccount] = ZoneSetIDDict.ElementAt(i + j * ccount - _count).Value.ToString();
                            }
                            for (int i = 0; i < ccount; i++)
                            {
                                cabinetIDTmpIndex[i + j * ccount] = i + 1;
                            }

                            _count = _count - cabinetMap.ElementAt(j).Value + ccount;
                        }
                    }

                    // Builds one CSV row per grid row by taking, in column order, the slots whose
                    // row number is i+1. In the example, row 1 is '3,' + '5,', trimmed to '3,5';
                    // row 2 is '4,' + ' ,', trimmed to '4, '.
                    for (int i = 0; i < ccount; i++)
                    {
                        string columnCabinetData = string.Empty;
                        for (int j = 0; j < cabinetIDTmpIndex.Count; j++)
                        {
                            if (cabinetIDTmpIndex.ElementAt(j).Value == i + 1)
                            {
                                if (cabinetIDTmp.ElementAt(j).Value == " ,")
                                {
                                    columnCabinetData += cabinetIDTmp.ElementAt(j).Value;
                                }
                                else
                                {
                                    columnCabinetData += cabinetIDTmp.ElementAt(j).Value + ",";
                                }
                            }
                        }
                        columnCabinetData = columnCabinetData.TrimEnd(',');
                        // A row made only of placeholders trims to blank and is dropped.
                        if (!string.IsNullOrEmpty(columnCabinetData) && !string.IsNullOrWhiteSpace(columnCabinetData))
                        {
                            layoutData.Add(columnCabinetData);
                        }
                    }
                    


                    layoutData.Add("CabinetDescriptionList");
                    layoutData.Add("ID,CX,CY,CWIDTH,CHEIGHT,MWIDTH,MHEIGHT");
                    // The description list covers every sub device, alive or not, ordered by set
                    // ID. Its length is the CabinetNumber written on the first line, which tells
                    // import how many rows to read.
                    deviceInfoList = deviceInfoCabinetGroup.SubDevices.OrderBy(x => x.SetId).ToList();
                    foreach (DeviceInfo device in deviceInfoList)
                    {
                        // IDs take the 'zone_set' form only for the eCX4B series; ImportLayoutData
                        // splits on '_' to tell the two forms apart.
                        string deviceId = deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B ? (device.ZoneId.ToString() + '_' + device.SetId.ToString()) : device.SetId.ToString();
                        string itemStr = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6}", deviceId, device.XPosition, device.YPosition, device.HorizontalResolution, device.VerticalResolution, device.HorizontalResolutionModule, device.VerticalResolutionModule);
                        layoutData.Add(itemStr);
                    }

                    // This first line is what ImportLayoutData parses for the cabinet count.
                    file.WriteLine(@"Cabinet Information,,,,,CabinetNumber,{0}", deviceInfoList.Count);

                    // Writes as many rows as the longer block has. A missing model row is padded
                    // with ',,,,', five empty fields, so the layout block always starts at the
                    // sixth field, the offset import finds for 'ID'.
                    int max = modelData.Count > layoutData.Count ? modelData.Count : layoutData.Count;
                    for (int i = 0; i < max; i++)
                    {
                        if (i < modelData.Count)
                        {
                            file.Write(modelData.ElementAt(i));
                        }
                        else
                        {
                            file.Write(@",,,,");
                        }

                        if (i < layoutData.Count)
                        {
                            file.Write(@",");
                            file.WriteLine(layoutData.ElementAt(i));
                        }
                        else
                        {
                            file.WriteLine();
                        }
                    }
                }
                isOK = true;
            }
            catch (Exception)
            {
                isOK = false;
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                    file = null;
                }
            }
            return isOK;
        }
        /// <summary>
        /// Returns the Y to store for a panel, unchanged when the panel is null or not connected.
        /// The bottom edge is clamped to the viewport first, then the top edge; the straddle rule
        /// below runs only when neither clamp applied.
        /// </summary>
        public int ValidateYPosCabinet(int deviceNewYPos, DeviceInfo deviceInfoCabinet)
        {
            if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus)
            {
                int bottomCabinet = deviceNewYPos + deviceInfoCabinet.VerticalResolution;
                int bottomViewport = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
                if (bottomCabinet > bottomViewport)
                {
                    deviceNewYPos = bottomViewport - deviceInfoCabinet.VerticalResolution;
                }
                else if (deviceNewYPos < ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion)
                {
                    deviceNewYPos = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
                }
                else if (deviceInfoCabinet.DeviceType != DeviceType.eCabinetIWB)
                {
                    //Move YPosition if YPosition crosses device boundary
                    if (DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIP8K || DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIP4KPILLAR)
                    {
                        // For these model types a non-IWB panel may not straddle row 1080; it
                        // moves to the side that holds more of it. Y 1000 with height 360 has 80
                        // above and 280 below, so Y becomes 1080. Y 1000 with height 100 has 80
                        // above and 20 below, so Y becomes 980 if the viewport top is at most 980,
                        // otherwise 1080. A tie also goes to 1080.
                        if (deviceNewYPos < 1080 && (deviceNewYPos + deviceInfoCabinet.VerticalResolution) > 1080)
                        {
                            if (1080 - deviceNewYPos > bottomCabinet - 1080 && (1080 - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion) >= deviceInfoCabinet.VerticalResolution)
                            {
                                deviceNewYPos = 1080 - deviceInfoCabinet.VerticalResolution;
                            }
                            else
                            {
                                deviceNewYPos = 1080;
                            }
                        }
                    }
                }
            }
            return deviceNewYPos;
        }
        /// <summary>
        /// Returns the X to store, unchanged for a null or disconnected panel. The right edge is
        /// checked before the left one, and only one of the two clamps is applied per call.
        /// </summary>
        public int ValidateXPosCabinet(int deviceNewXPos, DeviceInfo deviceInfoCabinet)
        {
            if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus)
            {
                // For the eCX4B series the range is the panel's zone, not the viewport.
                // GetZoneDimensions fills targetPosX and limitX by ref, and the panel must fit
                // within targetPosX to targetPosX + limitX. Example: targetPosX 960, limitX 960,
                // width 320 and X 1700 give a right edge of 2020 > 1920, so X becomes 1600.
                if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                {
                    int targetWidth = 0;
                    int targetPosX = 0;
                    int limitX = 0;
                    // The pitch key is the key whose value equals the panel's Pitch; with no
                    // match, FirstOrDefault yields the default key.
                    int pitch = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.Pitch).Key;
                    DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, pitch, deviceInfoCabinet.ZoneId, ref targetWidth, ref targetPosX, ref limitX);
                    int rightCabinet = deviceNewXPos + deviceInfoCabinet.HorizontalResolution;
                    int rightViewport = targetPosX + limitX;
                    if (rightCabinet > rightViewport)
                    {
                        deviceNewXPos = rightViewport - deviceInfoCabinet.HorizontalResolution;
                    }
                    else if (deviceNewXPos < targetPosX)
                    {
                        deviceNewXPos = targetPosX;
                    }
                }
                else
                {
                    // Other series clamp against the whole current viewport in the same way.
                    int rightCabinet = deviceNewXPos + deviceInfoCabinet.HorizontalResolution;
                    int rightViewport = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
                    if (rightCabinet > rightViewport)
                    {
                        deviceNewXPos = rightViewport - deviceInfoCabinet.HorizontalResolution;
                    }
                    else if (deviceNewXPos < ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion)
                    {
                        deviceNewXPos = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
                    }
                }
            }
            return deviceNewXPos;
        }
        /// <summary>
        /// Raises PropertyChanged for the named property when any handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
