/*
 * Block gradation calibration of one cabinet. LoadData reads the gradation RGB of all twelve
 * blocks of every module of the selected cabinet and keeps a working copy. Picking a module and
 * block loads that block's values into BlockR/G/B; ApplyData(false) stores the edited values in
 * the working copy and previews them on the device, ApplyData(true) confirms them. ResetData
 * puts the selected module back to the values it had when it was read. The colour picker's
 * state lives in GradationHelper.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using LEDDisplayManagement.Helpers;
    using OemBase;

    /// <summary>
    /// Each module has two copies of its blocks: originalData holds the values last read or
    /// confirmed, and workingData holds the edits. IsApplyEnabled tracks whether the two differ.
    /// Every write sends a whole module's twelve blocks.
    /// </summary>
    public class GradationCalibrationVM : ViewModelBase
    {
        /// <summary>
        /// Also the first number of each sent payload and the upper bound of LastSelectedBlockId.
        /// </summary>
        private const int BlockCount = 12;

        /// <summary>Per module id, [block - 1][0..2] = R, G, B as read from the device.</summary>
        private readonly Dictionary<int, int[][]> originalData = new Dictionary<int, int[][]>();

        /// <summary>Per module id, the values being edited.</summary>
        private readonly Dictionary<int, int[][]> workingData = new Dictionary<int, int[][]>();

        private int blockR;
        private int blockG;
        private int blockB;
        private double luminance;
        private double pickerX;
        private double pickerY;
        private bool isApplyEnabled;
        private bool displayTargetArea;
        private DeviceInfo.ModuleInfo lastSelectedDeviceInfoModule;

        public GradationHelper GradationHelper { get; } = new GradationHelper();

        public int BlockR
        {
            get { return this.blockR; }
            set { this.SetProperty(ref this.blockR, value); }
        }

        public int BlockG
        {
            get { return this.blockG; }
            set { this.SetProperty(ref this.blockG, value); }
        }

        public int BlockB
        {
            get { return this.blockB; }
            set { this.SetProperty(ref this.blockB, value); }
        }

        public double Luminance
        {
            get { return this.luminance; }
            set { this.SetProperty(ref this.luminance, value); }
        }

        public double PickerX
        {
            get { return this.pickerX; }
            set { this.SetProperty(ref this.pickerX, value); }
        }

        public double PickerY
        {
            get { return this.pickerY; }
            set { this.SetProperty(ref this.pickerY, value); }
        }

        public bool IsApplyEnabled
        {
            get { return this.isApplyEnabled; }
            set { this.SetProperty(ref this.isApplyEnabled, value); }
        }

        public bool DisplayTargetArea
        {
            get { return this.displayTargetArea; }
            set { this.SetProperty(ref this.displayTargetArea, value); }
        }

        /// <summary>
        /// Block number from 1 to 12; 0 means none. Any value outside that range makes
        /// LoadSelectedBlock and ApplyData skip the block.
        /// </summary>
        public int LastSelectedBlockId { get; set; }

        public DeviceInfo LastSelectedDeviceInfoCabinet { get; set; }

        /// <summary>
        /// Setting the module (even to the same one) reloads BlockR/G/B of the selected block.
        /// </summary>
        public DeviceInfo.ModuleInfo LastSelectedDeviceInfoModule
        {
            get { return this.lastSelectedDeviceInfoModule; }
            set
            {
                // The field is set before LoadSelectedBlock runs, because that method finds the
                // module's blocks through this field.
                this.lastSelectedDeviceInfoModule = value;
                this.NotifyPropertyChanged(nameof(this.LastSelectedDeviceInfoModule));
                this.LoadSelectedBlock();
            }
        }

        public void LoadData()
        {
            // Both maps are cleared first. If the cabinet or S-Box is missing, no module remains,
            // and later edits, sends and resets then do nothing.
            this.originalData.Clear();
            this.workingData.Clear();
            DeviceInfo cabinet = this.LastSelectedDeviceInfoCabinet;
            if (cabinet == null || DeviceInfoHelper.CurrentSBox == null)
            {
                return;
            }

            cabinet.IsSelectedForGradation = true;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            foreach (int moduleId in cabinet.ModuleInfoCollection.Select(x => x.Id))
            {
                // One read per module. A null result is not skipped: Field turns it into all-zero
                // blocks.
                ManagedBlockCalibrationGradationData data = wrapper.GetBlockCalibrationGradationData(DeviceInfoHelper.CurrentSBox.IPAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, (ManagedModuleID)moduleId);
                int[][] blocks = new int[BlockCount][];
                for (int block = 1; block <= BlockCount; block++)
                {
                    blocks[block - 1] = new[] { Field(data, block, "R"), Field(data, block, "G"), Field(data, block, "B") };
                }

                this.originalData[moduleId] = blocks;
                // The working copy shares no arrays with originalData, so edits never change the
                // read values.
                this.workingData[moduleId] = Copy(blocks);
            }

            // Freshly read data has no edits, so Apply starts disabled.
            this.IsApplyEnabled = false;
        }

        /// <summary>
        /// Forgets the selected block before another one is picked.
        /// </summary>
        public void Reset()
        {
            this.LastSelectedBlockId = 0;
            // The backing field is written directly, bypassing the setter, so BlockR/G/B are not
            // reloaded and no change notification is raised.
            this.lastSelectedDeviceInfoModule = null;
        }

        public void ShowDisplayTargetArea()
        {
            // BlockR/G/B are reloaded from workingData first, so values typed but not yet applied
            // are replaced.
            this.LoadSelectedBlock();
            int[][] blocks = this.SelectedModuleBlocks(this.workingData);
            if (this.DisplayTargetArea && blocks != null)
            {
                // Only when the target area display is on, and the module's complete set of
                // working blocks is sent.
                this.Send(this.lastSelectedDeviceInfoModule.Id, blocks);
            }
        }

        /// <param name="apply">False previews the edited block; true confirms all edits.</param>
        public void ApplyData(bool apply)
        {
            int[][] blocks = this.SelectedModuleBlocks(this.workingData);
            if (blocks != null && this.LastSelectedBlockId >= 1 && this.LastSelectedBlockId <= BlockCount)
            {
                // A new row replaces the block in workingData. originalData holds separate arrays,
                // so it is unaffected.
                blocks[this.LastSelectedBlockId - 1] = new[] { this.BlockR, this.BlockG, this.BlockB };
                // Preview also sends, so the device shows the edit at once.
                this.Send(this.lastSelectedDeviceInfoModule.Id, blocks);
            }

            if (apply)
            {
                foreach (KeyValuePair<int, int[][]> module in this.workingData)
                {
                    // Confirming copies every module into originalData. A later ResetData then
                    // returns to the confirmed values, not to those first read.
                    this.originalData[module.Key] = Copy(module.Value);
                }
            }

            // After confirming, Apply is disabled. After a preview it stays enabled only while
            // some module differs; for example, editing a block back to its read value disables it
            // again.
            this.IsApplyEnabled = !apply && this.HasChanges();
        }

        public void ResetData()
        {
            if (this.lastSelectedDeviceInfoModule != null && this.originalData.ContainsKey(this.lastSelectedDeviceInfoModule.Id))
            {
                int moduleId = this.lastSelectedDeviceInfoModule.Id;
                // Only the selected module is restored; other modules keep their edits. It is sent
                // so the device matches the restored values.
                this.workingData[moduleId] = Copy(this.originalData[moduleId]);
                this.Send(moduleId, this.workingData[moduleId]);
            }

            this.IsApplyEnabled = this.HasChanges();
        }

        private bool HasChanges()
        {
            // Compares each module's rows pairwise with originalData under the same key. Both maps
            // hold the same module ids, because LoadData fills them together and the other methods
            // only replace values.
            return this.workingData.Any(x => !x.Value.Zip(this.originalData[x.Key], (a, b) => a.SequenceEqual(b)).All(y => y));
        }

        private void LoadSelectedBlock()
        {
            int[][] blocks = this.SelectedModuleBlocks(this.workingData);
            if (blocks != null && this.LastSelectedBlockId >= 1 && this.LastSelectedBlockId <= BlockCount)
            {
                this.BlockR = blocks[this.LastSelectedBlockId - 1][0];
                this.BlockG = blocks[this.LastSelectedBlockId - 1][1];
                this.BlockB = blocks[this.LastSelectedBlockId - 1][2];
            }
        }

        private int[][] SelectedModuleBlocks(Dictionary<int, int[][]> data)
        {
            int[][] blocks = null;
            if (this.lastSelectedDeviceInfoModule != null)
            {
                // blocks stays null when the module was not read, and callers treat null as
                // nothing to do.
                data.TryGetValue(this.lastSelectedDeviceInfoModule.Id, out blocks);
            }

            return blocks;
        }

        /// <summary>
        /// Sends one module's twelve blocks: {12, module id, then block number, R, G, B per block}.
        /// </summary>
        private void Send(int moduleId, int[][] blocks)
        {
            DeviceInfo cabinet = this.LastSelectedDeviceInfoCabinet;
            if (cabinet == null || DeviceInfoHelper.CurrentSBox == null)
            {
                return;
            }

            // For module 3 the payload starts 12, 3, 1, R1, G1, B1, 2, … and ends 12, R12, G12,
            // B12, which is 2 + 12 × 4 = 50 numbers.
            List<int> payload = new List<int> { BlockCount, moduleId };
            for (int block = 1; block <= BlockCount; block++)
            {
                payload.Add(block);
                // Each row holds exactly R, G and B, so three numbers follow each block number.
                payload.AddRange(blocks[block - 1]);
            }

            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.BlockGradationRGB, DeviceInfoHelper.CurrentSBox.IPAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, payload.ToArray()))
            {
                // A failure is only logged, with the cabinet's zone and set; there is no retry.
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, "Failed to set Block Gradation.", true, true);
            }
        }

        private static int Field(ManagedBlockCalibrationGradationData data, int block, string color)
        {
            // The field name is built from the block and colour; for example, block 5 red reads
            // m_nBlock5GradationR. Such a field must exist for blocks 1 to 12 and for R, G and B,
            // or the lookup returns null and GetValue throws.
            return data == null ? 0 : (int)typeof(ManagedBlockCalibrationGradationData).GetField("m_nBlock" + block + "Gradation" + color).GetValue(data);
        }

        private static int[][] Copy(int[][] blocks)
        {
            // Each row is cloned, so the copy shares no inner arrays with its source and edits
            // cannot leak between the two maps.
            return blocks.Select(x => (int[])x.Clone()).ToArray();
        }
    }
}
