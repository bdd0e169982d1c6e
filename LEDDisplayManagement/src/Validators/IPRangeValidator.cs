/*
 * Checks a WPF binding value as one IP address part, accepting only integers from 0 to 255 and
 * rejecting other input with an error message. Values above 255 also pop up an LEDMessageBox.
 */
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System.Globalization;
using System.Windows.Controls;

namespace LEDDisplayManagement.Validators
{
  public class IPRangeValidator : ValidationRule
  {
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      // Text that is not an integer, such as "1a" or an empty string, fails this parse and is
      // rejected at the end.
      var isInt = int.TryParse(value.ToString(), out int result);
      if (isInt == true)
      {
        if (result < 0)
        {
          return new ValidationResult(false, "Invalid IP Address.");
        }
        if (result > 255)
        {
          // For input 300, the user sees this dialog at once, in addition to the binding's error
          // text.
          LEDMessageBox.Show(string.Format(CultureInfo.CurrentCulture, "IP Address maximum value is 255."));
          return new ValidationResult(false, "IP Address maximum value is 255. \n Please change it if you want it to be other than 255.");
        }
        else
        {
          return new ValidationResult(true, null);
        }
      }
      else
      {
        return new ValidationResult(false, "Invalid IP Address.");
      }
    }
  }
}
