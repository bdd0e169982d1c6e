/*
 * Lets the user pick pillars from PillarSelectionVM and keeps a Select All box and the Execute
 * button in step with the single pillar checkboxes. Execute closes the window and then raises
 * ApplyToPillars so subscribers can act on the chosen pillars.
 */
using LEDDisplayManagement.ViewModel;
using System;
using System.Linq;
using System.Windows;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for PillarSelection.xaml
    /// </summary>
    public partial class PillarSelection : Helpers.BasePopupWindow
    {
        public PillarSelection()
        {
            InitializeComponent();
            this.DataContext = ApplicationVM.Instance.PillarSelectionVM;
            this.Loaded += PillarSelection_Loaded;
        }

        private void PillarSelection_Loaded(object sender, RoutedEventArgs e)
        {
            // The collection is loaded first, so checking Select All afterwards has pillars to
            // apply to.
            ApplicationVM.Instance.PillarSelectionVM.LoadPillarCollection();
            chkBxSelectAll.IsChecked = true;
        }

#region UI Event
        private void ButtonExecute_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            // The window is already closed when subscribers run.
            ApplyToPillars?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler ApplyToPillars;

        private void chkBxSelectAll_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            // handleEvent keeps this handler from acting on its own changes while it sets every
            // pillar.
            if (!handleEvent)
            {
                return;
            }
            handleEvent = false;
            // Unchecking clears the pillars only when they were all selected, not when a single
            // pillar's uncheck clears this box.
            bool selectAll = chkBxSelectAll.IsChecked == true;
            if (selectAll || ApplicationVM.Instance.PillarSelectionVM.Pillars.All(x => x.IsPillarSelected))
            {
                foreach (var pillar in ApplicationVM.Instance.PillarSelectionVM.Pillars)
                {
                    pillar.IsPillarSelected = selectAll;
                }
                // Execute is enabled exactly when all pillars have just been selected.
                btnExecute.IsEnabled = selectAll;
            }
            handleEvent = true;
        }

        private static bool handleEvent = true;

        /// <summary>
        /// Keeps Select All equal to "every pillar selected" and Execute enabled while at least one
        /// pillar is selected; when Select All is checked and no pillar is unselected, there is
        /// nothing to change.
        /// </summary>
        private void chkBxPillar_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            bool hasUnSelectedItem = ApplicationVM.Instance.PillarSelectionVM.Pillars.Any(x => !x.IsPillarSelected);
            bool hasSelectedItem = ApplicationVM.Instance.PillarSelectionVM.Pillars.Any(x => x.IsPillarSelected);
            if (chkBxSelectAll.IsChecked == true && !hasUnSelectedItem)
            {
                return;
            }
            else
            {
                {
                    chkBxSelectAll.IsChecked = ApplicationVM.Instance.PillarSelectionVM.Pillars.All(x => x.IsPillarSelected 
                    );
                    if (hasSelectedItem)
                    {
                        btnExecute.IsEnabled = true;
                        return;
                    }
                    // With no pillar selected Execute is disabled; for an empty collection All
                    // returns true, so Select All ends up checked and this branch is skipped.
                    if (chkBxSelectAll.IsChecked == false)
                    {
                        btnExecute.IsEnabled = false;
                    }
                }
            }
        }
#endregion
    }
}
