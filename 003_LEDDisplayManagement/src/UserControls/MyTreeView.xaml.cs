/*
 * Left navigation tree of the main window: groups, controllers (SBoxes) and their cabinet groups
 * from TreeViewVM.GroupInfoCollection. A node selected by the user, or by code through
 * DeviceInfo.IsSelectedInTreeView, becomes TreeViewVM.SelectedNode.
 */
using LEDDisplayManagement.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for MyTreeView.xaml
    /// </summary>
    public partial class MyTreeView : UserControl
    {
        public MyTreeView()
        {
            InitializeComponent();
        }

        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue is DeviceInfo node)
            {
                ApplicationVM.Instance.TreeViewVM.SelectedNode = node;
            }
        }
    }
}
