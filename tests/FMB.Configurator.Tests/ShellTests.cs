/*
 * Runs the command panel, the cfg file round trip and the read-records page against the device
 * that DeviceTestBase connects. A private Page holds two dynamic properties, with ids 1000 and
 * 2001, and hands them out as track items. In the first test, CommandViewModel registers the page
 * and reads and writes it through the executor. In the second, a PropertyVault tracks the same
 * items to turn file values into pending changes. Dispose removes CommandViewModel's disconnect
 * handler from the shared Messenger.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FMB.Configurator.Command;
using FMB.Configurator.ReadRecords;
using FMB.Portation;
using UI.Core.Communication.Events;
using UI.Core.EventMessenger;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Interfaces;
using UI.Core.PropertiesSynchronization;
using Xunit;

namespace FMB.Configurator.Tests
{
    // CommandViewModel listens on the one Messenger: it runs after the other tests that use it.
    [Collection("Messenger")]
    public class ShellTests : DeviceTestBase, IDisposable
    {
        /// <summary>
        /// xUnit builds a new test class for each test, so every test starts from Interval 10 and
        /// an empty Apn.
        /// </summary>
        private readonly Page _page = new Page();

        /// <summary>
        /// The handler is removed by the view model's type, so a panel left over from this test
        /// does not react to disconnect events that later tests in the collection send.
        /// </summary>
        public void Dispose() => Messenger.Instance.UnSubscribe<ConfigurationDisconnectedEventArgs>(typeof(CommandViewModel));

        [Fact]
        public async Task CommandPanelReadsTheDeviceIntoThePagesAndWritesOnlyTheChangedValue()
        {
            await ConnectAsync();
            var commands = new CommandViewModel(_executor);
            commands.Register(_page);

            // The read fills the page from the device, giving 60 for id 1000 and "internet" for id
            // 2001.
            await commands.OnReadConfigurationAsyncCommand(CancellationToken.None);

            Assert.Equal(new object[] { (ushort)60, "internet" }, new object[] { _page.Interval.Value, _page.Apn.Value });
            _page.Apn.Value = "apn.changed";
            // The device's value changes behind the page's back, so the store must leave it as
            // "90". That shows the store writes only Apn, the one value edited since the read, and
            // does not push the read 60 back.
            _device.Parameters[1000] = "90";
            await commands.OnStoreConfigurationAsyncCommand(CancellationToken.None);
            Assert.Equal(new[] { "90", "apn.changed" }, new[] { _device.Parameters[1000], _device.Parameters[2001] });

            // The page is unchanged since the last store, so a second store sends nothing and the
            // device keeps "apn.device". A fresh read then brings both device values, 90 and
            // "apn.device", into the page.
            _device.Parameters[2001] = "apn.device";
            await commands.OnStoreConfigurationAsyncCommand(CancellationToken.None);
            Assert.Equal("apn.device", _device.Parameters[2001]);
            await commands.OnReadConfigurationAsyncCommand(CancellationToken.None);
            Assert.Equal(new object[] { (ushort)90, "apn.device" }, new object[] { _page.Interval.Value, _page.Apn.Value });
        }

        [Fact]
        public void ValuesSavedToACfgFileAreSetFromItAgainAsChangesToWrite()
        {
            var vault = new PropertyVault();
            // Values set after registration are what ResolveChanges later reports, so the items
            // are registered before the page is edited.
            vault.RegisterTrackItems(_page.CollectTrackItems());
            _page.Interval.Value = 300;
            _page.Apn.Value = "apn.file";
            var portation = new ConfigurationPortation { Version = "1.0.0", HwVersion = "FMB920", Title = "FMB920", MinConfiguratorVersion = "1.0", FmType = "FMB" };
            // Items go into the file in id order, and InvariantCulture makes 300 the text "300"
            // whatever the machine culture is.
            foreach (var item in vault.GetTrackItems().Value.OrderBy(x => x.Id))
            {
                portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = item.Id, Value = Convert.ToString(item.GetModelValue(), CultureInfo.InvariantCulture) });
            }
            // A unique temp name keeps parallel or repeated runs from reading each other's files.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cfg");
            Assert.True(FileStore.Instance.SemiColonSeparated(portation, file, true).IsSuccess);
            // The page is moved away from the saved values, so the reload below is visible in the
            // asserts.
            _page.Interval.Value = 5;
            _page.Apn.Value = "apn.other";

            vault.SetProperties(FileStore.Instance.SemiColonSeparatedDeserialize(file, true).Value);
            File.Delete(file);

            Assert.Equal(new object[] { (ushort)300, "apn.file" }, new object[] { _page.Interval.Value, _page.Apn.Value });
            // Both loaded values count as changes to write, listed in id order: 1000, then 2001.
            Assert.Equal(new[] { 1000, 2001 }, vault.ResolveChanges().Value.Select(x => x.Id));
        }

        [Fact]
        public void ReadRecordsPageTakesEveryStateTheDeviceLinkSends()
        {
            var page = new ReadRecordsViewModel();
            // Every enum value is sent with the same percentage and text, and only Error may set
            // IsError.
            foreach (ReadRecordsState state in Enum.GetValues(typeof(ReadRecordsState)))
            {
                page.UpdateStatus(state, 40, "broken");
                Assert.Equal(state == ReadRecordsState.Error, page.ReadRecordsModel.IsError);
            }
        }

        /// <summary>A page keeping two parameters the way the configuration pages keep theirs: as dynamic properties.</summary>
        private sealed class Page : IViewModel, IModel
        {
            /// <summary>
            /// The ids match the keys the device uses for these parameters, which is how reads and
            /// writes find their values.
            /// </summary>
            public readonly UInt16DynamicProperty Interval = new UInt16DynamicProperty(10) { Id = 1000 };
            public readonly StringDynamicProperty Apn = new StringDynamicProperty("") { Id = 2001 };

            /// <summary>
            /// Any id other than 1000 resolves to Apn, because this page has only the two
            /// properties.
            /// </summary>
            private DynamicPropertyBase Find(ITrackItem trackItem) => trackItem.Id == Interval.Id ? (DynamicPropertyBase)Interval : Apn;

            /// <summary>
            /// Each call builds a new collection with one track item per property, both bound to
            /// this page.
            /// </summary>
            public ObservableCollection<ITrackItem> CollectTrackItems() =>
                new ObservableCollection<ITrackItem> { Interval.GetTrackItem(this), Apn.GetTrackItem(this) };

            public void UpdateProperty(ITrackItem trackItem) => Find(trackItem).Update(trackItem);

            public bool PropertyUpdated(ITrackItem trackItem) => Find(trackItem).PropertyUpdated(trackItem);

            public object GetModelValue(ITrackItem trackItem) => Find(trackItem).GetModelValue();
        }
    }
}
