/*
 * Exercises TreeViewVM's single selection, its swap of a refreshed S-Box into every collection
 * that held the old one, and its reordering of the flat device list to match the tree. Each test
 * builds nodes with SBox, so a parent and its child can both be selected.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class TreeViewVMTests
    {
        private static DeviceInfo SBox(string ip)
        {
            DeviceInfo sbox = new DeviceInfo { IPAddress = ip, ModelType = ModelType.WithCabinetIPUHD };
            sbox.SubDevices.Add(new DeviceInfo { IPAddress = ip + "1", IPAddressParent = ip, ModelType = ModelType.WithCabinetIPUHD });
            return sbox;
        }

        [Fact]
        public void FlaggingANode_SelectsItAndClearsThePreviousOne()
        {
            TreeViewVM tree = new TreeViewVM();
            DeviceInfo first = SBox("10.64.0.1");
            DeviceInfo second = SBox("10.64.0.2");
            tree.DeviceInfoCollection.Add(first);
            tree.DeviceInfoCollection.Add(second);

            // Flagging only the child makes the tree report the child as SelectedNode and its
            // owning S-Box as SelectedNodeParent.
            first.SubDevices[0].IsSelectedInTreeView = true;
            Assert.Same(first.SubDevices[0], tree.SelectedNode);
            Assert.Same(first, tree.SelectedNodeParent);

            // Selecting another S-Box must clear the earlier child's flag, so only one node stays
            // flagged.
            second.IsSelectedInTreeView = true;
            Assert.Same(second, tree.SelectedNodeParent);
            Assert.False(first.SubDevices[0].IsSelectedInTreeView);
        }

        [Fact]
        public void RefreshedSBox_TakesTheOldOnesPlacesAndSelection()
        {
            TreeViewVM tree = new TreeViewVM();
            DeviceInfo old = SBox("10.64.0.3");
            GroupInfo group = new GroupInfo("Lobby");
            group.SubDevices.Add(old);
            tree.GroupInfoCollection.Add(group);
            tree.DeviceInfoCollection.Add(old);
            tree.SelectedNode = old;

            DeviceInfo refreshed = SBox("10.64.0.3");
            // The refreshed node has the same address but is a new object, and it must replace the
            // old one in both lists and take over the selection.
            tree.RemoveAndAddDeviceInfo(old, refreshed);

            Assert.Same(refreshed, Assert.Single(tree.DeviceInfoCollection));
            Assert.Same(refreshed, Assert.Single(group.SubDevices));
            Assert.Same(refreshed, tree.SelectedNode);
        }

        [Fact]
        public void Sync_OrdersSBoxesAsTheTreeShowsThem()
        {
            TreeViewVM tree = new TreeViewVM();
            DeviceInfo a = SBox("10.64.0.4"), b = SBox("10.64.0.5"), c = SBox("10.64.0.6"), loose = SBox("10.64.0.7");
            GroupInfo group = new GroupInfo("Hall");
            group.SubDevices.Add(c);
            group.SubDevices.Add(a);
            // b sits at the top level of the tree, ahead of the group.
            tree.GroupInfoCollection.Add(b);
            tree.GroupInfoCollection.Add(group);
            foreach (DeviceInfo sbox in new[] { a, loose, b, c })
            {
                tree.DeviceInfoCollection.Add(sbox);
            }

            tree.SyncGroupAndDeviceInfoCollections();

            // Expected order is b at the top level, then Hall's c and a in the group's own order,
            // then loose, which is in no group and comes last.
            Assert.Equal(new[] { b, c, a, loose }, tree.DeviceInfoCollection);
        }
    }
}
