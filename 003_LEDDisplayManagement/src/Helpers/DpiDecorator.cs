using System.Windows;
using System.Windows.Controls;
using LEDDisplayManagement.PopUpForm;
namespace LEDDisplayManagement.Helpers
{
    public class DpiDecorator : Decorator
    {
     

    }
}
