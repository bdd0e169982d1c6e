/*
 * Property-change plumbing shared by the view-models that the dialogs, tabs and ApplicationVM bind
 * to. NotifyPropertyChanged with an empty name tells WPF that every property may have changed,
 * which is what the NotifyUI methods of the derived view-models use. Store also writes a
 * changed value to the app settings.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using LEDDisplayManagement.Helpers;

    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs from the old one.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            this.NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// SetProperty that also writes a changed value to the app setting dbSetting.
        /// </summary>
        protected void Store<T>(ref T field, T value, string dbSetting, [CallerMemberName] string propertyName = null)
        {
            if (this.SetProperty(ref field, value, propertyName))
            {
                CommonHelper.AddFieldsToDB(dbSetting, string.Format(CultureInfo.InvariantCulture, "{0}", value));
            }
        }
    }
}
