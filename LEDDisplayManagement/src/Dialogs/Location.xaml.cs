/*
 * A dialog that edits group and SBox locations in two data grids bound to the shared LocationVM,
 * which is initialised when the window loads. On OK it visits every cell of both grids and finds
 * the named location text box. It pushes that box's current text into the bound source before
 * closing, so typed values reach the view model even if a box never lost focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for Location.xaml
    /// </summary>
    public partial class Location : BasePopupWindow
    {
        public Location()
        {
            InitializeComponent();
            this.DataContext = ApplicationVM.Instance.LocationVM;
            this.Loaded += new RoutedEventHandler(Location_Loaded);
        }

        private void Location_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded, so the view model is set up again each time the window is
            // shown.
            ApplicationVM.Instance.LocationVM.Initialize();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            DataGridCellsPresenter dataGridCellsPresenter;
            BindingExpression bindingExpression;

            for (int i = 0; i < groupDataGrid.Items.Count; i++)
            {
                // The cells presenter is the row's visual child that holds that row's cell
                // containers.
                dataGridCellsPresenter = CommonHelper.GetVisualChild<DataGridCellsPresenter>((DataGridRow)groupDataGrid.ItemContainerGenerator.ContainerFromIndex(i));
                for (int j = 0; j < groupDataGrid.Columns.Count; j++)
                {
                    // Cells without a text box of this name return null and are skipped by the
                    // check below.
                    TextBox txtBox = CommonHelper.FindVisualChild<TextBox>((DataGridCell)dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(j), "tbGroupLocation");
                    if (txtBox != null)
                    {
                        bindingExpression = BindingOperations.GetBindingExpression(txtBox, TextBox.TextProperty);
                        if (bindingExpression != null)
                        {
                            // Commits the text box's current text to its bound location property.
                            bindingExpression.UpdateSource();
                        }
                    }
                }
            }
            // The same pass over the SBox grid, looking for tbSBoxLocation.
            for (int i = 0; i < sboxDataGrid.Items.Count; i++)
            {
                dataGridCellsPresenter = CommonHelper.GetVisualChild<DataGridCellsPresenter>((DataGridRow)sboxDataGrid.ItemContainerGenerator.ContainerFromIndex(i));
                for (int j = 0; j < sboxDataGrid.Columns.Count; j++)
                {
                    TextBox txtBox = CommonHelper.FindVisualChild<TextBox>((DataGridCell)dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(j), "tbSBoxLocation");
                    if (txtBox != null)
                    {
                        bindingExpression = BindingOperations.GetBindingExpression(txtBox, TextBox.TextProperty);
                        if (bindingExpression != null)
                        {
                            bindingExpression.UpdateSource();
                        }
                    }
                }
            }
            // Closes only after both grids have pushed their values.
            this.Close();
        }
    }
}
