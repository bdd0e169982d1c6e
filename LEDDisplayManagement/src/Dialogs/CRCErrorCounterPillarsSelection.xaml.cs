/*
 * Shows the alive cabinet zones (pillars) of the current cabinet group as checkable entries, all
 * selected at first, and raises ApplyToPillars when the user executes. The constructor empties the
 * PillarSelection collection on the shared viewport view model and binds to it, and the Loaded
 * handler refills it only for eCX4B series devices. The select-all and per-pillar checkbox
 * handlers keep each other and the execute button in step, using one static flag to block
 * re-entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for CRCErrorCounterPillarsSelection.xaml
    /// </summary>
    public partial class CRCErrorCounterPillarsSelection : BasePopupWindow
    {
        private ProgressBar progressBar;

        public event EventHandler ApplyToPillars;

        public CRCErrorCounterPillarsSelection()
        {
            InitializeComponent();
            // PillarSelection belongs to the shared view model, so entries from an earlier opening
            // would remain unless cleared here before Loaded adds new ones.
            ApplicationVM.Instance.ViewPortVM.CurrentViewPort.PillarSelection.Clear();
            this.DataContext = ApplicationVM.Instance.ViewPortVM;
            this.Loaded += PillarSelection_Loaded;
        }

        private void PillarSelection_Loaded(object sender, RoutedEventArgs e)
        {
            // For any other series no entries are added and the list stays empty.
            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                // get selected device
                var device = DeviceInfoHelper.CurrentSBox;
                var cg = DeviceInfoHelper.CurrentCabinetGroup;
                this.chkBoxSelectAll.IsChecked = true;

                List<DeviceInfo> avaiableCabinetGroup;
                // Hybrid or paired devices take the group's alive sub-devices with set ID 2 only.
                if (device.PathType == PathTypeConst.HYBRID || device.IsPaired)
                {
                    // if the daisy chain path is device direct path (daisy chain path cannot do offline)
                    avaiableCabinetGroup = cg.SubDevicesAlive.Where(x => x.SetId.Equals(2)).ToList();
                }
                else
                {
                    // Otherwise own alive cabinets are kept if their set ID is 2 or equals the
                    // lowest set ID present, e.g. set IDs {1, 2, 3} keep sets 1 and 2 and drop 3.
                    var aliveCabinets = cg.SubDevicesOwnAlive;
                    // offline mode, only show cabinet set ID = 2 or the lowest set ID
                    avaiableCabinetGroup = cg.SubDevicesOwnAlive.Where(x => x.SetId.Equals(2) || aliveCabinets.Any(c => c.SetId != 2
                                                                                                                       && c.SetId == aliveCabinets.Min(d => d.SetId)
                                                                                                                       && c.ZoneId == x.ZoneId
                                                                                                                       && c.SetId == x.SetId)
                                                                                                                       ).ToList();
                }

                // sort the canvas order and add to list
                foreach (var item in avaiableCabinetGroup.OrderBy(c => c.ZoneId))
                {
                    // Each alive item becomes one selected entry keyed by ZoneId, so a zone
                    // present in both kept sets appears twice.
                    if (item.AliveStatus)
                    {
                        if (DeviceInfoHelper.CurrentCabinetGroup.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                        {
                            ApplicationVM.Instance.ViewPortVM.CurrentViewPort.PillarSelection.Add(new PillarViewport()
                            {
                                PillarId = item.ZoneId,
                                IsSelectPillar = true                              
                            });
                        }
                        else
                        {
                            ApplicationVM.Instance.ViewPortVM.CurrentViewPort.PillarSelection.Add(new PillarViewport()
                            {
                                PillarId = item.ZoneId,
                                IsSelectPillar = true
                            });
                        }
                    }
                }
            }
        }

        private void ButtonExecute_Click(object sender, RoutedEventArgs e)
        {
            // The window closes before the event is raised, and subscribers can still read
            // PillarSelection because closing does not clear it.
            this.Close();

            // to start the process blink
            ApplyToPillars?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Static, so it is shared by every instance; it stays false while a handler runs so that
        /// the checkbox changes the handler makes do not run the other handler.
        /// </summary>
        private static bool handleEvent = true;
        private void chkBoxSelectAll_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            if (handleEvent)
            {
                handleEvent = false;
                for (int i = 0; i < ApplicationVM.Instance.ViewPortVM.CurrentViewPort.PillarSelection.Count(); i++)
                {
                    ApplicationVM.Instance.ViewPortVM.CurrentViewPort.PillarSelection.ElementAt(i).IsSelectPillar = (bool)chkBoxSelectAll.IsChecked;
                }
                // Execute is enabled exactly when select-all is checked.
                btnExecute.IsEnabled = (bool)chkBoxSelectAll.IsChecked;
                handleEvent = true;
            }
        }

        private void chkBoxPillar_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            if (handleEvent)
            {
                handleEvent = false;

                bool anySelected = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.PillarSelection.Any(x => x.IsSelectPillar);
                // Select-all is checked only when every entry is selected; for an empty list All
                // returns true.
                this.chkBoxSelectAll.IsChecked = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.PillarSelection.All(x => x.IsSelectPillar);
                // When nothing is selected but select-all is still checked, as with an empty list,
                // the button state is left unchanged.
                if (anySelected)
                {
                    btnExecute.IsEnabled = true;
                }
                else if (this.chkBoxSelectAll.IsChecked == false)
                {
                    btnExecute.IsEnabled = false;
                }
                handleEvent = true;
            }
        }
    }
}
