/*
 * Rows of the "connection failed" dialog: one per device that could not be added, with the
 * reason. The connection worker clears and refills FailConnections before it opens the dialog,
 * whose list is bound to it.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.ObjectModel;

    public class ConnectionFailVM : ViewModelBase
    {
        public class FailConnection
        {
            public string Name { get; set; }

            public string IPAddress { get; set; }

            public string Error { get; set; }
        }

        public ObservableCollection<FailConnection> FailConnections { get; } = new ObservableCollection<FailConnection>();

        public void AddFailConnection(string name, string ipAddress, string error)
        {
            this.FailConnections.Add(new FailConnection { Name = name, IPAddress = ipAddress, Error = error });
        }
    }
}
