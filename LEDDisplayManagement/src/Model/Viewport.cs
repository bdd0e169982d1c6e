/*
 * The part of an S-Box's output (the canvas) that one cabinet group's cabinets are laid out in,
 * in output pixels. The canvas is the S-Box's output resolution; the viewport is drawn at a scale
 * that shows the whole canvas width on 960 screen pixels, times the zoom factor. The fit checks
 * place a cabinet inside an area and clear of the cabinets already placed (those at -1 are not).
 */
namespace LEDDisplayManagement.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.ViewModel;

    /// <summary>
    /// Lays out one cabinet group's cabinets on an S-Box output. It holds the viewport rectangle
    /// and its devices in output pixels, works out the on-screen scale, and tells whether a cabinet
    /// rectangle fits inside an area without overlapping cabinets already placed.
    /// </summary>
    public class Viewport : ViewModelBase
    {
        /// <summary>
        /// Screen width, in pixels at zoom 1, over which the full canvas width is drawn.
        /// </summary>
        private const double CanvasDisplayWidth = 960;

        private List<DeviceInfo> viewPortDevices = new List<DeviceInfo>();
        private int viewportXPostion;
        private int viewportYPostion;
        private int viewportWidth;
        private int viewportHeight;
        private int rowCount;
        private int columnCount;
        private double zoomFactor = 1;
        private bool isPillarOutlineBtnChecked;
        private bool selectAllCheckedUnchecked;

        public List<DeviceInfo> ViewPortDevices { get => viewPortDevices; set => SetProperty(ref viewPortDevices, value); }

        public ObservableCollection<PillarViewport> PillarSelection { get; } = new ObservableCollection<PillarViewport>();

        public int ViewportXPostion { get => viewportXPostion; set => SetProperty(ref viewportXPostion, value); }

        public int ViewportYPostion { get => viewportYPostion; set => SetProperty(ref viewportYPostion, value); }

        public int ViewportWidth { get => viewportWidth; set => SetProperty(ref viewportWidth, value); }

        public int ViewportHeight { get => viewportHeight; set => SetProperty(ref viewportHeight, value); }

        public int RowCount { get => rowCount; set => SetProperty(ref rowCount, value); }

        public int ColumnCount { get => columnCount; set => SetProperty(ref columnCount, value); }

        public double ZoomFactor
        {
            get => zoomFactor;
            set
            {
                // Every value derived from the zoom is announced again and each device is told to
                // refresh, so the bound cabinet shapes redraw at the new scale.
                SetProperty(ref zoomFactor, value);
                NotifyPropertyChanged(nameof(XScalingFactor));
                NotifyPropertyChanged(nameof(YScalingFactor));
                NotifyPropertyChanged(nameof(ViewportWidthScaled));
                NotifyPropertyChanged(nameof(ViewportHeightScaled));
                NotifyPropertyChanged(nameof(CanvasWidthScaled));
                NotifyPropertyChanged(nameof(CanvasHeightScaled));
                ViewPortDevices.ForEach(x => x.NotifyUI());
            }
        }

        public bool IsPillarOutlineBtnChecked { get => isPillarOutlineBtnChecked; set => SetProperty(ref isPillarOutlineBtnChecked, value); }

        public bool SelectAllCheckedUnchecked
        {
            get => selectAllCheckedUnchecked;
            set
            {
                SetProperty(ref selectAllCheckedUnchecked, value);
                // Pushes the select-all state onto every device, connected or not, and overwrites
                // any selection made one by one.
                ViewPortDevices.ForEach(x => x.IsSelectedInViewPort = value);
            }
        }

        /// <summary>
        /// The canvas grows past the output when the viewport reaches beyond it: an output 1920
        /// wide with the viewport at X 1600 and 640 wide gives 2240.
        /// </summary>
        public int CanvasWidth => Math.Max(OutputSize.Item1, ViewportXPostion + ViewportWidth);

        public int CanvasHeight => Math.Max(OutputSize.Item2, ViewportYPostion + ViewportHeight);

        /// <summary>
        /// Example: a canvas 1920 wide at zoom 1 gives 960 / 1920 = 0.5, so a cabinet 480 pixels
        /// wide is drawn 240 wide; zoom 2 gives 1.0.
        /// </summary>
        public double XScalingFactor => CanvasDisplayWidth / Math.Max(1, CanvasWidth) * ZoomFactor;

        /// <summary>
        /// Both axes use the same factor, so the drawn layout keeps the output's aspect ratio.
        /// </summary>
        public double YScalingFactor => XScalingFactor;

        /// <summary>Size of the viewport as drawn, in screen pixels.</summary>
        public double ViewportWidthScaled => ViewportWidth * XScalingFactor;

        public double ViewportHeightScaled => ViewportHeight * YScalingFactor;

        /// <summary>Size of the canvas, which holds the viewport at its place, as drawn.</summary>
        public double CanvasWidthScaled => CanvasWidth * XScalingFactor;

        public double CanvasHeightScaled => CanvasHeight * YScalingFactor;

        /// <summary>
        /// Worked out again on each read. The S-Box is found through the parent address of the
        /// first device whose parent resolves; with no devices, or none that resolve, the null
        /// falls through to full HD.
        /// </summary>
        private Tuple<int, int> OutputSize => OutputResolution(ViewPortDevices.Select(x => DeviceInfoHelper.GetDeviceInfo(x.IPAddressParent)).FirstOrDefault(x => x != null));

        /// <summary>Width and height of the S-Box's output (full HD when unknown).</summary>
        public static Tuple<int, int> OutputResolution(DeviceInfo sbox)
        {
            // A null S-Box is read as value 0. Every value other than UHD_4K and EightK gives 1920
            // x 1080.
            switch ((DeviceInfo.DeviceOutputResolutionTypes)(sbox?.DeviceOutputResolution ?? 0))
            {
                case DeviceInfo.DeviceOutputResolutionTypes.UHD_4K: return Tuple.Create(3840, 2160);
                case DeviceInfo.DeviceOutputResolutionTypes.EightK: return Tuple.Create(7680, 4320);
                default: return Tuple.Create(1920, 1080);
            }
        }

        public bool IsDeviceFitInViewport(int xPosition, int yPosition, int width, int height)
        {
            // Uses the whole viewport as the area.
            return IsDeviceFitInViewport(xPosition, yPosition, width, height, ViewportXPostion, ViewportYPostion, ViewportWidth, ViewportHeight);
        }

        public bool IsDeviceFitInViewport(int xPosition, int yPosition, int width, int height, int areaX, int areaY, int areaWidth, int areaHeight)
        {
            // Containment is inclusive, so a cabinet at X 1440 that is 480 wide fits exactly in an
            // area at X 0 that is 1920 wide. The cabinet must also not overlap any placed,
            // connected cabinet.
            return xPosition >= areaX && yPosition >= areaY && xPosition + width <= areaX + areaWidth && yPosition + height <= areaY + areaHeight
                && !Overlapping(xPosition, yPosition, width, height).Any();
        }

        public bool IsDeviceFitInViewport(ref int xPosition, ref int yPosition, int width, int height, bool toRight, bool toBottom)
        {
            return IsDeviceFitInViewport(ref xPosition, ref yPosition, width, height, toRight, toBottom, ViewportXPostion, ViewportYPostion, ViewportWidth, ViewportHeight);
        }

        /// <summary>
        /// Moves a cabinet that overlaps placed cabinets past them, first vertically (down or up)
        /// and then along its row (right or left), and tells whether it fits the area there.
        /// </summary>
        public bool IsDeviceFitInViewport(ref int xPosition, ref int yPosition, int width, int height, bool toRight, bool toBottom, int areaX, int areaY, int areaWidth, int areaHeight)
        {
            // A spot with no overlap returns false and leaves the coordinates unchanged. Callers
            // therefore check the plain fit first and use this method only to get out of a
            // collision.
            List<DeviceInfo> overlapping = Overlapping(xPosition, yPosition, width, height);
            if (overlapping.Count == 0)
            {
                return false;
            }

            // Example: overlapping cabinets at Y 0 and Y 360, each 360 high, give y = 720 with
            // toBottom. Going upward, y is the lowest top, 0, minus the height.
            int y = toBottom ? overlapping.Max(d => d.YPosition + d.VerticalResolution) : overlapping.Min(d => d.YPosition) - height;
            if (IsDeviceFitInViewport(xPosition, y, width, height, areaX, areaY, areaWidth, areaHeight))
            {
                yPosition = y;
                return true;
            }

            // The horizontal step keeps the original y. If the new spot hits another cabinet, the
            // fit check fails, no further step is tried, and both refs stay as they were.
            int x = toRight ? overlapping.Max(d => d.XPosition + d.HorizontalResolution) : overlapping.Min(d => d.XPosition) - width;
            if (IsDeviceFitInViewport(x, yPosition, width, height, areaX, areaY, areaWidth, areaHeight))
            {
                xPosition = x;
                return true;
            }

            return false;
        }

        public bool IsDeviceFitInZoneViewport(int xPosition, int yPosition, int width, int height, int hOffset, int zoneWidth)
        {
            // A zone is a vertical strip of the viewport: it starts hOffset to the right of the
            // viewport's X, is zoneWidth wide and spans the full height. For example, viewport X
            // 100, offset 480 and width 480 give the strip 580 to 1060.
            return IsDeviceFitInViewport(xPosition, yPosition, width, height, ViewportXPostion + hOffset, ViewportYPostion, zoneWidth, ViewportHeight);
        }

        public bool IsDeviceFitInZoneViewport(ref int xPosition, ref int yPosition, int width, int height, bool toRight, bool toBottom, int hOffset, int zoneWidth)
        {
            return IsDeviceFitInViewport(ref xPosition, ref yPosition, width, height, toRight, toBottom, ViewportXPostion + hOffset, ViewportYPostion, zoneWidth, ViewportHeight);
        }

        /// <summary>
        /// True when a cabinet of the given height no longer fits below the row at y.
        /// </summary>
        public bool IsViewPortYDownFull(int yPosition, int height)
        {
            // Checks for room for one more row below the current one. With viewport Y 0, height
            // 1080 and cabinets 360 high, y 360 gives 1080, which is not full; y 720 gives 1440,
            // which is full.
            return yPosition + height + height > ViewportYPostion + ViewportHeight;
        }

        private List<DeviceInfo> Overlapping(int xPosition, int yPosition, int width, int height)
        {
            // Only connected cabinets with both coordinates set are counted. The comparisons are
            // strict, so cabinets whose edges just touch do not overlap, for example one at X 0
            // that is 480 wide and another at X 480.
            return ViewPortDevices.Where(d => d.ConnectionStatus && d.XPosition != -1 && d.YPosition != -1
                && d.XPosition < xPosition + width && xPosition < d.XPosition + d.HorizontalResolution
                && d.YPosition < yPosition + height && yPosition < d.YPosition + d.VerticalResolution).ToList();
        }
    }
}
