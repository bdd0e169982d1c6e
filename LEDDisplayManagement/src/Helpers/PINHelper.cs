/*
 * Holds a bindable access PIN and stores null or whitespace-only input as an empty string.
 */
using System.ComponentModel;

namespace LEDDisplayManagement.Helpers
{
    public class PINHelper : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        private string pin = string.Empty;

        public string PIN
        {
            get => pin;
            set
            {
                // Non-blank input is kept exactly, spaces included. Listeners are notified even
                // when nothing changed.
                pin = !string.IsNullOrWhiteSpace(value) ? value : string.Empty ;
                NotifyPropertyChanged("PIN");
            }
        }
    }
}
