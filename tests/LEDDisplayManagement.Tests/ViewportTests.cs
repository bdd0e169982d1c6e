using System.Collections.Generic;
using LEDDisplayManagement.Model;
using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class ViewportTests
    {
        // A zoom change makes the layout re-read the viewport's drawn size and its cabinets' scaled sizes and positions.
        [Fact]
        public void ZoomChange_ReachesTheViewportSizeAndItsCabinets()
        {
            DeviceInfo cabinet = new DeviceInfo();
            Viewport viewport = new Viewport { ViewPortDevices = new List<DeviceInfo> { cabinet } };
            List<string> cabinetAnnounced = new List<string>();
            List<string> viewportAnnounced = new List<string>();
            cabinet.PropertyChanged += (sender, e) => cabinetAnnounced.Add(e.PropertyName);
            viewport.PropertyChanged += (sender, e) => viewportAnnounced.Add(e.PropertyName);

            viewport.ZoomFactor = 2;

            Assert.Contains(nameof(Viewport.ViewportWidthScaled), viewportAnnounced);
            Assert.Contains(nameof(Viewport.ViewportHeightScaled), viewportAnnounced);
            Assert.Contains(string.Empty, cabinetAnnounced);
        }

        // The edge-correction layout's scroll extent is the drawn canvas, which reaches the far corner of a viewport placed off its origin.
        [Fact]
        public void DrawnCanvas_ReachesTheFarCornerOfTheViewport()
        {
            Viewport viewport = new Viewport { ViewportXPostion = 960, ViewportYPostion = 540, ViewportWidth = 960, ViewportHeight = 540 };
            List<string> announced = new List<string>();
            viewport.PropertyChanged += (sender, e) => announced.Add(e.PropertyName);

            viewport.ZoomFactor = 2;

            Assert.Equal(viewport.ViewportXPostion * viewport.XScalingFactor + viewport.ViewportWidthScaled, viewport.CanvasWidthScaled);
            Assert.Equal(viewport.ViewportYPostion * viewport.YScalingFactor + viewport.ViewportHeightScaled, viewport.CanvasHeightScaled);
            Assert.Contains(nameof(Viewport.CanvasWidthScaled), announced);
        }
    }
}
