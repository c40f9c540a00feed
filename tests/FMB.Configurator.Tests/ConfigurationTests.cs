/*
 * Tests UI.Core's configuration pieces without building WPF controls. They cover the parameter ids
 * an SMS event and a series row derive, how ConfigurationProvider picks a configuration for a
 * firmware and hardware version, and how control values are converted and compared by type. They
 * also cover how dynamic properties bound and restrict their values, and the shipped texts as
 * LocalizationDictionary loads them and InfoLocator shows them. The last test sets the static
 * LocalizeDictionary.Instance.DefaultProvider and leaves it set, so any other test that localizes
 * a key in the same process sees those texts.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using UI.Core;
using UI.Core.Config;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers;
using UI.Core.Localization;
using UI.Core.MvvmBuilder.Models;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Providers;
using Xunit;

namespace FMB.Configurator.Tests
{
    // Under Mono only what does not load PresentationCore runs. UiControl does not load (its TextWrapping field), and with it
    // neither do the XML descriptions, the I/O levels, the data acquisition items and the controls: ids are checked on SMS
    // events and series, and the parameter info (InfoLocator) on a collection's texts, located as its controls locate them.
    public class ConfigurationTests
    {
        [Fact]
        public void ParameterIdsOfIoSmsEventsAndSeriesRows()
        {
            // The expected phone and text ids come from the SmsEvent item's own rule: the text
            // takes SmsEventId 9000 as is, and the phone is 8000.
            var sms = new IoItem { IoId = 50000, SmsEventId = 9000 }.SmsEvent;
            Assert.Equal(8000, sms.Phone);
            Assert.Equal(9000, sms.Text);

            // Each repeat adds Offset to StartId, and each value in a row takes the next id, so
            // two rows of two values give 4000, 4001, then 4010, 4011.
            var series = new SeriesConfiguration { StartId = 4000, Offset = 10, Repeat = 2 };
            series.SeriesValues = new ObservableCollection<SeriesValue> { new SeriesValue { Type = "String" }, new SeriesValue { Type = "Byte" } };
            Assert.Equal(new[] { 4000, 4001, 4010, 4011 }, series.SeriesProperties);
        }

        [Fact]
        public void SupportedConfigurationIsChosenForTheDeviceVersions()
        {
            var provider = new ConfigurationProvider();
            // The versions are added out of order, so the lookups cannot rely on list order.
            foreach (var version in new[] { "2.5.0", "1.0.0", "1.2.0", "0.9.0" })
            {
                provider.Configurations.Add(new Configuration { Version = version, HwVersion = "FMB920" });
            }
            provider.Configurations.Add(new Configuration { Version = "1.1.0", HwVersion = "FMB120" });

            // The expected choice is the highest configuration not above the device version: 1.2.7
            // gives 1.2.0, 1.1 gives 1.0.0, and 3.1 gives 2.5.0. The hardware name matches
            // regardless of case.
            Assert.Equal("1.2.0", provider.GetSupportedConfigurationVersion("1.2.7", "fmb920").Value.Version);
            Assert.Equal("1.0.0", provider.GetSupportedConfigurationVersion("1.1", "FMB920").Value.Version);
            Assert.Equal("2.5.0", provider.GetSupportedConfigurationVersion("3.1", "FMB920").Value.Version);
            // A version below the lowest configuration, a hardware name with no configuration, and
            // an empty version all give a failure, not a fallback.
            Assert.True(provider.GetSupportedConfigurationVersion("0.8", "FMB920").IsFailure);
            Assert.True(provider.GetSupportedConfigurationVersion("1.1", "FMB640").IsFailure);
            Assert.True(provider.GetSupportedConfigurationVersion("", "FMB920").IsFailure);

            // Provide fails until a current configuration has been set.
            Assert.True(provider.Provide().IsFailure);
            Assert.True(provider.SetCurrentConfigurationByVersion("1.2.0", "fmb920").IsSuccess);
            // Only an exact version is taken here, and the failed set leaves 1.2.0 current, as the
            // next line checks.
            Assert.True(provider.SetCurrentConfigurationByVersion("1.3.0", "FMB920").IsFailure);
            Assert.Equal("1.2.0", provider.Provide().Value.Version);
            // A configuration of another hardware name can be made current by the same call.
            Assert.True(provider.SetCurrentConfigurationByVersion("1.1.0", "FMB120").IsSuccess);
            Assert.Equal("FMB120", provider.Provide().Value.HwVersion);
        }

        [Fact]
        public void ControlValuesAreConvertedAndComparedByType()
        {
            // Text that does not parse, and a number out of the type's range (300 for a byte),
            // give the type's zero, not an exception.
            Assert.Equal(0, TypeConverter.Convert(typeof(int), "abc"));
            Assert.Equal((byte)0, TypeConverter.Convert(typeof(byte), "300"));
            Assert.Equal(1.5, TypeConverter.Convert(typeof(double?), "1.5"));
            Assert.Equal(string.Empty, TypeConverter.Convert(typeof(string), null));
            // Only the texts the converter knows count as true: "On" does, "yes" gives false.
            Assert.Equal(true, TypeConverter.Convert(typeof(bool), "On"));
            Assert.Equal(false, TypeConverter.Convert(typeof(bool), "yes"));
            // A type the converter does not handle gives null.
            Assert.Null(TypeConverter.Convert(typeof(decimal), "1"));
            // A Pin built from the number 1234 holds it as the string "1234".
            Assert.Equal("1234", ((Pin)TypeConverter.Convert(typeof(Pin), 1234)).Value);

            Assert.True(TypeComparer.Compare(typeof(int), "5", 5));
            // Two equal texts that are not numbers still compare unequal for int, because neither
            // converts.
            Assert.False(TypeComparer.Compare(typeof(int), "x", "x"));
            Assert.True(TypeComparer.Compare(typeof(bool), "On", "1"));
            Assert.True(TypeComparer.Compare(typeof(double), null, null));
            // Null equals only null, not the type's zero.
            Assert.False(TypeComparer.Compare(typeof(double), null, 0.0));
            Assert.True(TypeComparer.Compare(typeof(Pin), new Pin { Value = "1234" }, new Pin { Value = 1234 }));
            // A Pin compares only with another Pin whose values match, whether the value is a
            // string or a number, and not with a bare string.
            Assert.False(TypeComparer.Compare(typeof(Pin), new Pin { Value = "1234" }, "1234"));
            Assert.False(TypeComparer.Compare(typeof(Mac), new Mac("AABBCCDDEEFF"), new Mac("AABBCCDDEEF0")));
            // A type the comparer does not handle never compares equal, even to the same value.
            Assert.False(TypeComparer.Compare(typeof(decimal), 1m, 1m));

            var level = new Int16DynamicProperty("-5", 1, -100.0, 100.0);
            Assert.Equal((short)-5, level.Value);
            // "-500" lies outside the -100 to 100 bounds given, and the test expects -100, the
            // lower bound.
            level.UpdateValue("-500");
            Assert.Equal((short)-100, level.Value);
            var priority = new ByteDynamicProperty(1, 1, 0.0, 3.0);
            priority.AddAllowedValue("1");
            priority.AddAllowedValue(2);
            priority.UpdateValue("2");
            Assert.Equal((byte)2, priority.Value);
            // 3 lies within the 0 to 3 bounds but is not an allowed value. The value becomes 1,
            // not the 2 it held before.
            priority.UpdateValue("3");
            Assert.Equal((byte)1, priority.Value);
        }

        [Fact]
        public void ShippedLocalizationGivesTheViewsTheirTextsAndTheParameterInfoItsHelp()
        {
            // The shipped en-US texts are read from the test's output folder, so the Localization
            // files must be copied there at build time.
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localization", "en-US");
            var dictionary = new LocalizationDictionary(new CultureInfo("en-US"), folder);
            Assert.Equal("System", dictionary.GetLocalizedObject("menu.systemviewmodel"));
            Assert.Null(dictionary.GetLocalizedObject(""));

            // texts spread over the folder's files: the keys of each file are found
            var spread = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(spread);
            File.Copy(Path.Combine(folder, "FMB920.xml"), Path.Combine(spread, "FMB920.xml"));
            File.WriteAllText(Path.Combine(spread, "More.xml"), "<LocalizationRoot><Parameter Id=\"9\"><Label>Ninth</Label></Parameter></LocalizationRoot>");
            var both = new LocalizationDictionary(new CultureInfo("en-US"), spread);
            // The folder is deleted before any lookup, so the assertion below also shows the
            // dictionary reads all its files when it is built.
            Directory.Delete(spread, true);
            Assert.Equal(new object[] { "System", "Sleep mode", "Ninth" }, new[] { "menu.systemviewmodel", "102", "9" }.Select(both.GetLocalizedObject));

            // a control of the SleepMode collection locates its texts and its items' when it is built
            LocalizeDictionary.Instance.DefaultProvider = new ShippedTexts(dictionary);
            var sleepMode = new CollectionConfiguration { Name = "SleepMode" };
            foreach (var text in new[] { "Disable", "GPS Sleep", "Deep Sleep", "Online Deep Sleep" })
            {
                sleepMode.CollectionItems.Add(new CollectionItem { Text = text, Value = sleepMode.CollectionItems.Count });
            }
            // Building the items list for parameter 102 is what lets the help below list one entry
            // per collection item.
            sleepMode.GetItemsList(102);

            var info = new InfoLocator();
            // SetInfo takes the parameter id as a string.
            info.SetInfo.Execute("102");
            Assert.Equal(("Sleep mode", "How the device saves power"), (info.ToolTipObject.ToolTipHeader, info.ToolTipObject.ToolTipBody));
            info.ShowHelp.Execute(null);
            Assert.True(info.HelpShown);
            Assert.Equal(("Sleep mode", "Sleep mode"), (info.HelpObject.Title, info.HelpObject.DescriptionHeader));
            Assert.StartsWith("The device sleeps", info.HelpObject.DescriptionBody);
            Assert.Equal(new[] { "Disable: The device never sleeps", "GPS Sleep: GNSS is off while sleeping", "Deep Sleep: GNSS and GSM are off while sleeping", "Online Deep Sleep: GNSS is off, GSM stays online" },
                info.HelpObject.SatelliteHelpObjects.Select(x => x.ToolTipHeader + ": " + x.ToolTipBody));
            info.CloseHelp.Execute(null);
            Assert.False(info.HelpShown);

            // an id with no texts: an empty info and no help
            InfoLocator.LocateSimpleInfo(99999);
            info.SetInfo.Execute("99999");
            Assert.False(info.ToolTipObject.InfoAvaliable);
            Assert.Null(info.ToolTipObject.ToolTipHeader);
            // Without texts, ShowHelp leaves the help closed.
            info.ShowHelp.Execute(null);
            Assert.False(info.HelpShown);
        }

        /// <summary>The program's localization provider (a FrameworkElement, which Mono cannot load) over the same dictionary.</summary>
        private class ShippedTexts : ILocalizationProvider
        {
            private readonly LocalizationDictionary _dictionary;

            public ShippedTexts(LocalizationDictionary dictionary) => _dictionary = dictionary;

            /// <summary>
            /// Only GetLocalizedObject is used by these tests. The other members give null, and the
            /// events are never raised.
            /// </summary>
            public ObservableCollection<CultureInfo> AvailableCultures => null;
            public event ProviderChangedEventHandler ProviderChanged;
            public event ProviderErrorEventHandler ProviderError;
            public event ValueChangedEventHandler ValueChanged;

            public FullyQualifiedResourceKeyBase GetFullyQualifiedResourceKey(string key, DependencyObject target) => null;

            /// <summary>
            /// The target and culture are ignored, since the dictionary holds the single en-US
            /// culture.
            /// </summary>
            public object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture) => _dictionary.GetLocalizedObject(key);
        }
    }
}
