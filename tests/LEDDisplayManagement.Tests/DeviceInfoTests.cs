/*
 * Checks values that DeviceInfo derives from its own fields and sub-devices. These are the
 * controller series (from model name and type), filtered views of a cabinet group's cabinets, the
 * pairing type (from port indexes), the module layout (parsed from text), brightness in percent
 * with its change notice, and a cabinet's bottom edge. No wrapper is used, so this class needs no
 * shared collection.
 */
using System.Collections.Generic;
using System.Linq;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class DeviceInfoTests
    {
        /// <summary>
        /// A matching model name decides the series, and an empty name falls back to the model
        /// type. WithoutCabinetIP gives eUnknown even when the name matches.
        /// </summary>
        [Theory]
        [InlineData("SBB-CS4BP08", ModelType.WithCabinetIPUHD, ModelNameSeries.eCS4BP)]
        [InlineData("SBB-CS4B08", ModelType.WithCabinetIPUHD, ModelNameSeries.eCS4B)]
        [InlineData("", ModelType.WithCabinetIP4KOutdoorFascia, ModelNameSeries.eCX4B)]
        [InlineData("SBB-CS4B08", ModelType.WithoutCabinetIP, ModelNameSeries.eUnknown)]
        public void SBoxSeries_FollowsModelNameThenModelType(string modelName, ModelType modelType, ModelNameSeries series)
        {
            DeviceInfo sbox = new DeviceInfo { ModelName = modelName, ModelType = modelType };

            Assert.Equal(series, sbox.ModelNameSeries);
            // Across these cases, IsTizenSBox is false only for WithoutCabinetIP.
            Assert.Equal(modelType != ModelType.WithoutCabinetIP, sbox.IsTizenSBox);
        }

        [Fact]
        public void PairedCabinetGroup_SeparatesOwnCabinetsAndPairingType()
        {
            DeviceInfo group = new DeviceInfo { IPAddress = "10.62.0.2" };
            group.SubDevices.Add(new DeviceInfo { IPAddress = "10.62.0.2", SetId = 1, AliveStatus = true });
            group.SubDevices.Add(new DeviceInfo { IPAddress = "10.62.0.2", SetId = 2 });
            group.SubDevices.Add(new DeviceInfo { IPAddress = "10.62.0.3", SetId = 1, AliveStatus = true });

            // Own cabinets are those at the group's IP address. The cabinet at the other address
            // still counts as alive, so two are alive but only SetIds 1 and 2 are own.
            Assert.Equal(new[] { 1, 2 }, group.SubDevicesOwn.Select(x => x.SetId));
            Assert.Equal(new[] { 1 }, group.SubDevicesOwnAlive.Select(x => x.SetId));
            Assert.Equal(2, group.SubDevicesAlive.Count);

            DeviceInfo sbox = new DeviceInfo();
            // One cabinet on port 1 with redundant port 2 gives FBFB. Adding a cabinet on port 0
            // with the same redundant port switches the result to FFBB.
            sbox.SubDevices.Add(new DeviceInfo { PortIndex = 1, RedunPortIndex = 2 });
            Assert.Equal(PairingTypeConst.FBFB, sbox.PairingType);
            sbox.SubDevices.Add(new DeviceInfo { PortIndex = 0, RedunPortIndex = 2 });
            Assert.Equal(PairingTypeConst.FFBB, sbox.PairingType);
        }

        [Theory]
        [InlineData("2x4", ModuleType.M2x4, 8, 240)]
        [InlineData("bad", ModuleType.M2x3, 0, 0)]
        public void ModuleLayout_IsReadFromTheModulesText(string modules, ModuleType type, int count, int moduleWidth)
        {
            // "2x4" gives 8 modules, and 480 pixels over two module columns gives 240 each. Text
            // that can't be parsed leaves M2x3 with zero count and width.
            DeviceInfo cabinet = new DeviceInfo { Modules = modules, HorizontalResolution = 480 };

            Assert.Equal(type, cabinet.ModuleType);
            Assert.Equal(count, cabinet.ModuleCount);
            Assert.Equal(moduleWidth, cabinet.HorizontalResolutionModule);
        }

        // A refresh stores the controller's current brightness (0-1000); the settings view shows its percent.
        [Fact]
        public void CurrentBrightnessFromTheController_IsShownInPercent()
        {
            DeviceInfo sbox = new DeviceInfo();
            List<string> announced = new List<string>();
            // Records each announced property name, to show that setting the raw value also
            // announces the derived percent.
            sbox.PropertyChanged += (sender, e) => announced.Add(e.PropertyName);

            sbox.CurrentBrightness = 500;

            Assert.Equal(50, sbox.CurrentBrightnessPercent);
            Assert.Contains(nameof(DeviceInfo.CurrentBrightnessPercent), announced);
        }

        // The edge correction finds a cabinet's top neighbour by its bottom edge, in canvas pixels as YPosition.
        [Fact]
        public void StackedCabinets_ShareTheirTopAndBottomEdge()
        {
            // 270 + 360 = 630, which is the lower cabinet's YPosition.
            DeviceInfo upper = new DeviceInfo { YPosition = 270, VerticalResolution = 360 };
            DeviceInfo lower = new DeviceInfo { YPosition = 630, VerticalResolution = 360 };

            Assert.Equal(lower.YPosition, upper.YPositionBottom);
        }
    }
}
