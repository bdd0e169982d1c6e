/*
 * Collects workflow log entries in memory and renders them as a SpreadsheetML worksheet.
 * AddLogItem appends entries. Each call to GetWorkSheetXML builds a fresh worksheet from the
 * PackagingHelper template, with a bold header row followed by one row per entry in insertion
 * order. The container's XLSX save writes that worksheet as the only sheet of the workbook.
 */
namespace LDMSFileUtility
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// One log row; all four fields are kept as given strings and written into cells without
    /// conversion.
    /// </summary>
    internal class WorkFlowLogItem
    {
        public string Category { get; set; }

        public string TimeStamp { get; set; }

        public string DeviceAddress { get; set; }

        public string Data { get; set; }
    }

    public class WorkFlowLogModel
    {
        private string fileVersion = LDMSConstants.APP_DEF_FILE_VERSION;
        private string appVerId = LDMSConstants.APP_DEF_VERSION_ID;
        private string appName = LDMSConstants.APP_DEF_NAME;
        private string documentName = string.Empty;

        private bool modified = false;

        /// <summary>
        /// Only grows; nothing here removes entries, so every export includes all items added so
        /// far.
        /// </summary>
        private List<WorkFlowLogItem> objWorkFlowLogList = new List<WorkFlowLogItem>();

        public bool Modified
        {
            get { return this.modified; }
            set { this.modified = value; }
        }

        public string FileVersion
        {
            get { return this.fileVersion; }

            set
            {
                this.fileVersion = value;
                // Only the FileVersion setter marks the model modified; adding log items does not.
                this.modified = true;
            }
        }

        public string AppVerId
        {
            get { return this.appVerId; }
            set { this.appVerId = value; }
        }

        public string AppName
        {
            get { return this.appName; }
            set { this.appName = value; }
        }

        public string DocumentName
        {
            get { return this.documentName; }
            set { this.documentName = value; }
        }

        public void AddLogItem(string category, string timeStamp, string device, string data)
        {
            WorkFlowLogItem logItem = new WorkFlowLogItem();
            logItem.Category = category;
            logItem.DeviceAddress = device;
            logItem.TimeStamp = timeStamp;
            logItem.Data = data;

            this.objWorkFlowLogList.Add(logItem);
        }

        public XmlDocument GetWorkSheetXML()
        {
            XmlDocument docWorkSheet = PackagingHelper.CreateWorkSheet();

            XmlNode xnNode = docWorkSheet.DocumentElement;

            // sheetData is appended after the sheetViews and cols elements from the template,
            // which keeps the element order that SpreadsheetML requires.
            XmlElement xeSheetData = docWorkSheet.CreateElement("sheetData", LDMSConstants.SPREADSHEET_ML);
            xnNode.AppendChild(xeSheetData);

            XmlElement xeRow = docWorkSheet.CreateElement("row", LDMSConstants.SPREADSHEET_ML);
            xeSheetData.AppendChild(xeRow);

            List<string> strHeaders = new List<string>();
            strHeaders.Add("S. No.");
            strHeaders.Add("Category");
            strHeaders.Add("Time Stamp");
            strHeaders.Add("Device Address");
            strHeaders.Add("Data");

            foreach (string hdr in strHeaders)
            {
                XmlElement newCell = docWorkSheet.CreateElement("c", LDMSConstants.SPREADSHEET_ML);
                // Inline strings keep the text inside the cell, so the shared strings part the
                // container writes can stay empty; s="1" selects the second cellXfs entry in the
                // styles part, which uses the bold font.
                newCell.SetAttribute("t", "inlineStr");
                newCell.SetAttribute("s", "1");
                xeRow.AppendChild(newCell);

                XmlElement elInlineString = docWorkSheet.CreateElement("is", LDMSConstants.SPREADSHEET_ML);
                newCell.AppendChild(elInlineString);

                XmlElement elText = docWorkSheet.CreateElement("t", LDMSConstants.SPREADSHEET_ML);
                elText.InnerText = hdr;
                elInlineString.AppendChild(elText);
            }

            // Serial numbers start at 1, e.g. the third entry gets "3" in the first column.
            int sno = 1;
            List<string> strCell = new List<string>();
            foreach (WorkFlowLogItem item in this.objWorkFlowLogList)
            {
                //// new row
                strCell.Clear();
                strCell.Add(sno.ToString(CultureInfo.InvariantCulture));
                strCell.Add(item.Category);
                strCell.Add(item.TimeStamp);
                strCell.Add(item.DeviceAddress);
                strCell.Add(item.Data);

                xeRow = docWorkSheet.CreateElement("row", LDMSConstants.SPREADSHEET_ML);
                xeSheetData.AppendChild(xeRow);

                // Cells carry no r reference, so their columns follow the order they are added:
                // number, category, time stamp, device address, data. That order matches the five
                // widths the template sets, with the data column the widest at 114. Data cells
                // have no s attribute and so use the first, normal cell style.
                foreach (string cell in strCell)
                {
                    XmlElement newCell = docWorkSheet.CreateElement("c", LDMSConstants.SPREADSHEET_ML);
                    newCell.SetAttribute("t", "inlineStr");
                    xeRow.AppendChild(newCell);

                    XmlElement elInlineString = docWorkSheet.CreateElement("is", LDMSConstants.SPREADSHEET_ML);
                    newCell.AppendChild(elInlineString);

                    XmlElement elText = docWorkSheet.CreateElement("t", LDMSConstants.SPREADSHEET_ML);
                    elText.InnerText = cell;
                    elInlineString.AppendChild(elText);
                }

                sno++;
            }

            return docWorkSheet;
        }
    }
}
