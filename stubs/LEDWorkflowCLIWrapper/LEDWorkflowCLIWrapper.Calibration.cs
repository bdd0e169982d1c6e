/*
 * Stands in for the calibration part of the LED workflow wrapper (see LEDWorkflowCLIWrapper.cs):
 * the colour coefficients a cabinet keeps per cabinet, module and block, the module edge
 * corrections, and the low-level module data. SetCalibrationData stores what its command carries;
 * the Get*CalibrationData calls return it.
 * Factory values are written into a cabinet when it is made, so here they are a new record's.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LEDWorkflowCLIWrapper
{
    public partial class LEDWorkflowCLIWrapper
    {
        private class Calibration
        {
            public ManagedCabinetCalibrationData Cabinet = new ManagedCabinetCalibrationData();
            public Dictionary<int, ManagedBlockCalibrationData> Blocks = new Dictionary<int, ManagedBlockCalibrationData>();
            public Dictionary<int, ManagedBlockCalibrationGradationData> Gradations = new Dictionary<int, ManagedBlockCalibrationGradationData>();
            public ManagedModuleCalibrationData Modules = new ManagedModuleCalibrationData();
            public Dictionary<int, List<int>> LowLevel = new Dictionary<int, List<int>>();
            public Dictionary<int, List<int>> LowLevelPreview = new Dictionary<int, List<int>>();
        }

        // Order of the nine values of a colour matrix in every payload.
        private static readonly string[] Coefficients = { "RR", "RG", "RB", "GR", "GG", "GB", "BR", "BG", "BB" };

        private Dictionary<string, Calibration> calibrations = new Dictionary<string, Calibration>();

        private Calibration CalibrationOf(string cabinetIp, int zoneId, int setId)
        {
            Calibration calibration;
            string key = Key(cabinetIp, zoneId, setId);
            if (!calibrations.TryGetValue(key, out calibration))
            {
                calibration = new Calibration();
                calibrations[key] = calibration;
            }
            return calibration;
        }

        private static T GetOrAdd<T>(Dictionary<int, T> values, int key) where T : new()
        {
            T value;
            if (!values.TryGetValue(key, out value))
            {
                value = new T();
                values[key] = value;
            }
            return value;
        }

        // Writes values[offset..] into the public int fields of target named by names, in order.
        private static void SetFields(object target, IEnumerable<string> names, int[] values, int offset)
        {
            foreach (string name in names)
            {
                target.GetType().GetField(name).SetValue(target, values[offset++]);
            }
        }

        private static IEnumerable<string> BlockFields(int block, bool high)
        {
            return Coefficients.Select(x => "m_nBlock" + block + x + (high ? "High" : "Low"));
        }

        private static void SetModuleValues(ManagedModuleCalibrationData modules, int module, bool edge, int[] values, int offset)
        {
            int[][] columns = edge
                ? new[] { modules.m_nModuleECTop, modules.m_nModuleECLeft, modules.m_nModuleECBottom, modules.m_nModuleECRight }
                : new[] { modules.m_nModuleRR, modules.m_nModuleRG, modules.m_nModuleRB, modules.m_nModuleGR, modules.m_nModuleGG,
                          modules.m_nModuleGB, modules.m_nModuleBR, modules.m_nModuleBG, modules.m_nModuleBB };
            for (int i = offset; i < columns.Length && i - offset < values.Length; i++)
            {
                columns[i][module - 1] = values[i - offset];
            }
        }

        public bool SetCalibrationData(ManagedCalibrationSettingCommand command, string sboxIp, string cabinetIp, int zoneId, int setId, int[] data)
        {
            lock (sync)
            {
                if (FindCabinet(cabinetIp, zoneId, setId) == null)
                {
                    return false;
                }
                Calibration calibration = CalibrationOf(cabinetIp, zoneId, setId);
                switch (command)
                {
                    // {block count, high = 1 / low = 0, module, then per block: block number and nine values}
                    case ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain:
                    case ManagedCalibrationSettingCommand.BlockRGB:
                        for (int i = 0; i < data[0]; i++)
                        {
                            SetFields(GetOrAdd(calibration.Blocks, data[2]), BlockFields(data[3 + i * 10], data[1] == 1), data, 4 + i * 10);
                        }
                        break;
                    // {high = 1 / low = 0, module, block}
                    case ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain_Reset:
                        SetFields(GetOrAdd(calibration.Blocks, data[1]), BlockFields(data[2], data[0] == 1), new int[9], 0);
                        break;
                    case ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain_ResetAll:
                        for (int block = 1; block <= 12; block++)
                        {
                            SetFields(GetOrAdd(calibration.Blocks, data[1]), BlockFields(block, data[0] == 1), new int[9], 0);
                        }
                        break;
                    // {block count, module, then per block: block number, R, G, B}
                    case ManagedCalibrationSettingCommand.BlockGradationRGB:
                        for (int i = 0; i < data[0]; i++)
                        {
                            int block = data[2 + i * 4];
                            SetFields(GetOrAdd(calibration.Gradations, data[1]), new[] { "R", "G", "B" }.Select(x => "m_nBlock" + block + "Gradation" + x), data, 3 + i * 4);
                        }
                        break;
                    // {module, matrix row 0-2, three values}
                    case ManagedCalibrationSettingCommand.ModuleRGB:
                    case ManagedCalibrationSettingCommand.SetModuleIndividualRGB:
                        SetModuleValues(calibration.Modules, data[0], false, data.Skip(2).Take(3).ToArray(), data[1] * 3);
                        break;
                    // {module, top, left, bottom, right}
                    case ManagedCalibrationSettingCommand.ModuleECMSB:
                    case ManagedCalibrationSettingCommand.SetModuleIndividualEdgeCorrection:
                        SetModuleValues(calibration.Modules, data[0], true, data.Skip(1).Take(4).ToArray(), 0);
                        break;
                    // Multiple edge correction {mode: 0 preview, 1 apply, 2 cancel; offset; value count; then per module:
                    // module, edges (1 top, 2 left, 4 right, 8 bottom)}: an applied offset moves each chosen edge.
                    case ManagedCalibrationSettingCommand.CMD_TYPE_EC_TEST:
                        for (int i = 3; data[0] == 1 && i + 1 < 3 + data[2]; i += 2)
                        {
                            int[][] edges = { calibration.Modules.m_nModuleECTop, calibration.Modules.m_nModuleECLeft, calibration.Modules.m_nModuleECRight, calibration.Modules.m_nModuleECBottom };
                            for (int edge = 0; edge < edges.Length; edge++)
                            {
                                if ((data[i + 1] & (1 << edge)) != 0)
                                {
                                    edges[edge][data[i] - 1] += data[1];
                                }
                            }
                        }
                        break;
                    case ManagedCalibrationSettingCommand.ResetModuleColorCoefficientCorrection:
                        SetModuleValues(calibration.Modules, data[0], false, new int[9], 0);
                        break;
                    case ManagedCalibrationSettingCommand.ResetModuleEdgeCorrection:
                        SetModuleValues(calibration.Modules, data[0], true, new int[4], 0);
                        break;
                    case ManagedCalibrationSettingCommand.ResetAllColorCoefficientCorrection:
                    case ManagedCalibrationSettingCommand.ResetAllEdgeCorrection:
                        for (int module = 1; module <= calibration.Modules.m_nModuleRR.Length; module++)
                        {
                            SetModuleValues(calibration.Modules, module, command == ManagedCalibrationSettingCommand.ResetAllEdgeCorrection, new int[9], 0);
                        }
                        break;
                    // {matrix row 0-2, three values}
                    case ManagedCalibrationSettingCommand.ColorCoeSetCommand:
                        SetFields(calibration.Cabinet, Coefficients.Skip(data[0] * 3).Take(3).Select(x => "m_nCabinet" + x), data, 1);
                        break;
                    case ManagedCalibrationSettingCommand.ColorCoeRestoreCommand:
                        calibration.Cabinet = new ManagedCabinetCalibrationData();
                        break;
                    // {nine values}
                    case ManagedCalibrationSettingCommand.CabinetRGB:
                        SetFields(calibration.Cabinet, Coefficients.Select(x => "m_nCabinet" + x), data, 0);
                        break;
                    // Low level: a preview {module, six values} is kept until applied or reset.
                    case ManagedCalibrationSettingCommand.CALIBRATION_PRV_SHOT_COMMAND:
                        calibration.LowLevelPreview[data[0]] = data.Skip(1).ToList();
                        break;
                    case ManagedCalibrationSettingCommand.CALIBRATION_PRV_APPLY_COMMAND:
                        if (calibration.LowLevelPreview.ContainsKey(data[0]))
                        {
                            calibration.LowLevel[data[0]] = calibration.LowLevelPreview[data[0]];
                            calibration.LowLevelPreview.Remove(data[0]);
                        }
                        break;
                    case ManagedCalibrationSettingCommand.CALIBRATION_PRV_APPLY_ALL_COMMAND:
                        foreach (KeyValuePair<int, List<int>> preview in calibration.LowLevelPreview)
                        {
                            calibration.LowLevel[preview.Key] = preview.Value;
                        }
                        calibration.LowLevelPreview.Clear();
                        break;
                    case ManagedCalibrationSettingCommand.CALIBRATION_PRV_APPLY_RESET_COMMAND:
                        calibration.LowLevelPreview.Remove(data[0]);
                        break;
                    case ManagedCalibrationSettingCommand.CALIBRATION_PRV_RESET_ALL_COMMAND:
                        calibration.LowLevelPreview.Clear();
                        break;
                    // {value count, module, values}
                    case ManagedCalibrationSettingCommand.CALIBRATION_PRV_IMPORT_COMMAND:
                        calibration.LowLevel[data[1]] = data.Skip(2).ToList();
                        break;
                }
                Save();
                return true;
            }
        }

        public ManagedBlockCalibrationData GetBlockCalibrationData(string sboxIp, string cabinetIp, int zoneId, int setId, ManagedModuleID moduleId)
        {
            lock (sync)
            {
                return Copy(GetOrAdd(CalibrationOf(cabinetIp, zoneId, setId).Blocks, (int)moduleId));
            }
        }

        public ManagedBlockCalibrationGradationData GetBlockCalibrationGradationData(string sboxIp, string cabinetIp, int zoneId, int setId, ManagedModuleID moduleId)
        {
            lock (sync)
            {
                return Copy(GetOrAdd(CalibrationOf(cabinetIp, zoneId, setId).Gradations, (int)moduleId));
            }
        }

        public ManagedCabinetCalibrationData GetCabinetCalibrationData(string sboxIp, string cabinetIp, int zoneId, int setId)
        {
            lock (sync)
            {
                return Copy(CalibrationOf(cabinetIp, zoneId, setId).Cabinet);
            }
        }

        public ManagedFactoryCabinetCalibrationData GetFactoryCabinetCalibrationData(string sboxIp, string cabinetIp, int zoneId, int setId)
        {
            return new ManagedFactoryCabinetCalibrationData();
        }

        public ManagedModuleCalibrationData GetModuleCalibrationData(string sboxIp, string cabinetIp, int zoneId, int setId, bool readAll, bool moduleECSupported)
        {
            lock (sync)
            {
                return Copy(CalibrationOf(cabinetIp, zoneId, setId).Modules);
            }
        }

        // One row per module: the applied low-level values, or the six zero offsets of a new module.
        public Collection<List<int>> GetLowLevelCalibrationData(string sboxIp, string cabinetIp, int zoneId, int setId, int moduleCount)
        {
            lock (sync)
            {
                Calibration calibration = CalibrationOf(cabinetIp, zoneId, setId);
                return new Collection<List<int>>(Enumerable.Range(1, moduleCount)
                    .Select(x => calibration.LowLevel.ContainsKey(x) ? calibration.LowLevel[x].ToList() : new List<int>(new int[6])).ToList());
            }
        }
    }
}
