using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using UI.Core;
using UI.Core.Config;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers;
using UI.Core.Localization;
using UI.Core.MvvmBuilder.Models;
using Xunit;

namespace FMB.Configurator.Tests
{
    // Under Mono only what does not load PresentationCore runs: UiControl does not (its TextWrapping field), nor so
    // the XML descriptions, the I/O levels, the data acquisition items and the controls: ids are checked on SMS events and series.
    public class ConfigurationTests
    {
        [Fact]
        public void ParameterIdsOfIoSmsEventsAndSeriesRows()
        {
            var sms = new IoItem { IoId = 50000, SmsEventId = 9000 }.SmsEvent;
            Assert.Equal(8000, sms.Phone);
            Assert.Equal(9000, sms.Text);

            var series = new SeriesConfiguration { StartId = 4000, Offset = 10, Repeat = 2 };
            series.SeriesValues = new ObservableCollection<SeriesValue> { new SeriesValue { Type = "String" }, new SeriesValue { Type = "Byte" } };
            Assert.Equal(new[] { 4000, 4001, 4010, 4011 }, series.SeriesProperties);
        }

        [Fact]
        public void SupportedConfigurationIsChosenForTheDeviceVersions()
        {
            var provider = new ConfigurationProvider();
            foreach (var version in new[] { "2.5.0", "1.0.0", "1.2.0", "0.9.0" })
            {
                provider.Configurations.Add(new Configuration { Version = version, HwVersion = "FMB920" });
            }
            provider.Configurations.Add(new Configuration { Version = "1.1.0", HwVersion = "FMB120" });

            Assert.Equal("1.2.0", provider.GetSupportedConfigurationVersion("1.2.7", "fmb920").Value.Version);
            Assert.Equal("1.0.0", provider.GetSupportedConfigurationVersion("1.1", "FMB920").Value.Version);
            Assert.Equal("2.5.0", provider.GetSupportedConfigurationVersion("3.1", "FMB920").Value.Version);
            Assert.True(provider.GetSupportedConfigurationVersion("0.8", "FMB920").IsFailure);
            Assert.True(provider.GetSupportedConfigurationVersion("1.1", "FMB640").IsFailure);
            Assert.True(provider.GetSupportedConfigurationVersion("", "FMB920").IsFailure);

            Assert.True(provider.Provide().IsFailure);
            Assert.True(provider.SetCurrentConfigurationByVersion("1.2.0", "fmb920").IsSuccess);
            Assert.True(provider.SetCurrentConfigurationByVersion("1.3.0", "FMB920").IsFailure);
            Assert.Equal("1.2.0", provider.Provide().Value.Version);
            Assert.True(provider.SetCurrentConfigurationByVersion("1.1.0", "FMB120").IsSuccess);
            Assert.Equal("FMB120", provider.Provide().Value.HwVersion);
        }

        [Fact]
        public void ControlValuesAreConvertedAndComparedByType()
        {
            Assert.Equal(0, TypeConverter.Convert(typeof(int), "abc"));
            Assert.Equal((byte)0, TypeConverter.Convert(typeof(byte), "300"));
            Assert.Equal(1.5, TypeConverter.Convert(typeof(double?), "1.5"));
            Assert.Equal(string.Empty, TypeConverter.Convert(typeof(string), null));
            Assert.Equal(true, TypeConverter.Convert(typeof(bool), "On"));
            Assert.Equal(false, TypeConverter.Convert(typeof(bool), "yes"));
            Assert.Null(TypeConverter.Convert(typeof(decimal), "1"));
            Assert.Equal("1234", ((Pin)TypeConverter.Convert(typeof(Pin), 1234)).Value);

            Assert.True(TypeComparer.Compare(typeof(int), "5", 5));
            Assert.False(TypeComparer.Compare(typeof(int), "x", "x"));
            Assert.True(TypeComparer.Compare(typeof(bool), "On", "1"));
            Assert.True(TypeComparer.Compare(typeof(double), null, null));
            Assert.False(TypeComparer.Compare(typeof(double), null, 0.0));
            Assert.True(TypeComparer.Compare(typeof(Pin), new Pin { Value = "1234" }, new Pin { Value = 1234 }));
            Assert.False(TypeComparer.Compare(typeof(Pin), new Pin { Value = "1234" }, "1234"));
            Assert.False(TypeComparer.Compare(typeof(Mac), new Mac("AABBCCDDEEFF"), new Mac("AABBCCDDEEF0")));
            Assert.False(TypeComparer.Compare(typeof(decimal), 1m, 1m));

            var level = new Int16DynamicProperty("-5", 1, -100.0, 100.0);
            Assert.Equal((short)-5, level.Value);
            level.UpdateValue("-500");
            Assert.Equal((short)-100, level.Value);
            var priority = new ByteDynamicProperty(1, 1, 0.0, 3.0);
            priority.AddAllowedValue("1");
            priority.AddAllowedValue(2);
            priority.UpdateValue("2");
            Assert.Equal((byte)2, priority.Value);
            priority.UpdateValue("3");
            Assert.Equal((byte)1, priority.Value);
        }

        [Fact]
        public void ShippedLocalizationAnswersTheKeysTheViewsAsk()
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localization", "en-US");
            var dictionary = new LocalizationDictionary(new CultureInfo("en-US"), folder);

            Assert.Equal("Sleep mode", dictionary.GetLocalizedObject("102"));
            Assert.Equal("How the device saves power", dictionary.GetLocalizedObject("102.Tooltip"));
            Assert.StartsWith("The device sleeps", (string)dictionary.GetLocalizedObject("102.Description"));
            Assert.Equal("System", dictionary.GetLocalizedObject("menu.systemviewmodel"));
            Assert.Equal("Deep Sleep", dictionary.GetLocalizedObject("102.2.SleepMode"));
            Assert.Equal("GNSS and GSM are off while sleeping", dictionary.GetLocalizedObject("102.2.SleepMode.Tooltip"));
            Assert.Null(dictionary.GetLocalizedObject("99999"));
            Assert.Null(dictionary.GetLocalizedObject(""));
        }
    }
}
