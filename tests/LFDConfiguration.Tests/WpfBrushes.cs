// Stands in for the WPF runtime's System.Windows.Media.Brush and Brushes (PresentationCore), which does not
// run on Linux. Only the members SerialCommManager uses: the Brush type and the four brushes it logs with.
namespace System.Windows.Media
{
    public class Brush
    {
        private readonly string name;

        internal Brush(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class Brushes
    {
        public static Brush Black { get; } = new Brush("Black");
        public static Brush Blue { get; } = new Brush("Blue");
        public static Brush Green { get; } = new Brush("Green");
        public static Brush Red { get; } = new Brush("Red");
    }
}

// SerialCommManager.cs has a using for this namespace but uses none of its types; 006's class in it
// (ApplicationVM) needs the WPF runtime, so the namespace is only declared here.
namespace LEDDisplayManagement.ViewModel
{
}
