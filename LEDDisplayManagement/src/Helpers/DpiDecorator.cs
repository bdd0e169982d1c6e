/*
 * A WPF Decorator subclass that adds no members of its own, so it behaves as a plain Decorator
 * wrapping one child element.
 */
using System.Windows;
using System.Windows.Controls;
namespace LEDDisplayManagement.Helpers
{
    public class DpiDecorator : Decorator
    {
     

    }
}
