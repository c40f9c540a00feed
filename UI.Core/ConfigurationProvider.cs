/*
 * Holds the loaded device configurations as a lazily created singleton. AddConfiguration reads an
 * XML file, checks its versions, rejects duplicates and links controls to their named collections
 * before storing it. The selection methods mark one configuration as Selected. Provide returns
 * that configuration, and GetSeries, GetCollection and GetList look up named items inside it.
 * GetSupportedConfigurationVersion picks the best match for a given hardware version and version
 * floor.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using log4net;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using FileStore = FMB.Portation.FileStore;
using UI.Core.Config;
using System.Collections.Generic;

namespace UI.Core
{
    public class ConfigurationProvider
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private static readonly object SyncObject = new object();
        /// <summary>
        /// Marked volatile because Instance reads it once without the lock and again under the
        /// lock.
        /// </summary>
        private static volatile ConfigurationProvider _instance;

        /// <summary>
        /// The constructor is public, so other instances can exist. However, GetSeries,
        /// GetCollection and GetList always read the singleton's list through Instance.
        /// </summary>
        public ObservableCollection<Configuration> Configurations { get; private set; }

        /// <summary>
        /// Gathers every control that may reference a collection and copies that collection's
        /// CollectionType and Mask onto it. Controls from views, IO and data acquisition
        /// configurations are filtered to those with a non-empty Collection. The IO item controls
        /// and MinSpeedSource are added without that filter.
        /// </summary>
        private Result<Configuration> AssignCollections(Configuration configuration)
        {
            var result = Result.Ok(configuration);

            var uiControlItems = configuration.ViewConfigurations.SelectMany((viewConfiguration) => viewConfiguration.UiControlsWithNested).Where((uiElement) => !string.IsNullOrEmpty(uiElement.Collection)).ToList();
            foreach (var ioConfiguration in configuration.IoConfigurations)
            {
                var uiControlPriorityItems = ioConfiguration.IoItems.Where((ioItem) => ioItem.PriorityUiControl != null).Select((ioItem) => ioItem.PriorityUiControl);
                var uiControlEventItems = ioConfiguration.IoItems.Where((ioItem) => ioItem.EventOnlyUiControl != null).Select((ioItem) => ioItem.EventOnlyUiControl);
                var uiControlOperandItems = ioConfiguration.IoItems.Where((ioItem) => ioItem.OperandUiControl != null).Select((ioItem) => ioItem.OperandUiControl);

                uiControlItems.AddRange(uiControlPriorityItems);
                uiControlItems.AddRange(uiControlEventItems);
                uiControlItems.AddRange(uiControlOperandItems);
                uiControlItems.AddRange(ioConfiguration.UiControlsWithNested.Where((uiElement) => !string.IsNullOrEmpty(uiElement.Collection)));
            }

            foreach (var dataAcquisitionConfiguration in configuration.DataAcquisitionConfigurations)
            {
                var uiControlMinSpeedSource = dataAcquisitionConfiguration.MinSpeedSourceUiControl;
                // This control may be null; the loop below skips nulls.
                uiControlItems.Add(uiControlMinSpeedSource);
                uiControlItems.AddRange(dataAcquisitionConfiguration.UiControlsWithNested.Where((uiElement) => !string.IsNullOrEmpty(uiElement.Collection)));
            }

            foreach (var uiElement in uiControlItems)
            {
                if (uiElement == null)
                {
                    continue;
                }

                var collection = configuration.CollectionConfigurations.FirstOrDefault((collectionConfiguration) => collectionConfiguration.Name == uiElement.Collection);
                if (collection == null || collection.CollectionItems.Count == 0)
                {
                    // The loop keeps going, so the remaining controls are still assigned. The
                    // result stays failed from here on, even if later controls match.
                    result = Result.Fail<Configuration>("Missing collection");
                    continue;
                }
                
                uiElement.ParameterType = collection.CollectionType;
                uiElement.Mask = collection.Mask;
            }

            return result;
        }

        public ConfigurationProvider()
        {
            Configurations = new ObservableCollection<Configuration>();
        }

        public static ConfigurationProvider Instance
        {
            get
            {
                // Fast path that takes no lock once the instance exists.
                if (_instance != null)
                {
                    return _instance;
                }

                lock (SyncObject)
                {
                    
                    // Checked again under the lock, so two racing threads still create only one
                    // instance.
                    if (_instance == null)
                    {
                        _instance = new ConfigurationProvider();
                    }
                }
                return _instance;
            }
        }

        public Result<Configuration> Provide()
        {
            // Returns the first configuration flagged Selected. When none is flagged, it returns
            // the parse-failure message.
            var configuration = Configurations.FirstOrDefault((config) => config.Selected);
            if (configuration == null)
            {
                return Result.Fail<Configuration>("Failed to parse configuration");
            }
            return Result.Ok(configuration);
        }

        public Result SetCurrentConfigurationByVersion(string version, string hwVersion)
        {
            // Version must match exactly, while HwVersion is compared case-insensitively. Both
            // hwVersion and every stored HwVersion must be non-null, or ToUpper throws.
            var configuration = Configurations.FirstOrDefault((config) => config.Version == version && config.HwVersion.ToUpper() == hwVersion.ToUpper());
            if (configuration != null)
            {
                // Clears every other flag, so these methods leave at most one configuration
                // selected.
                foreach (var config in Configurations)
                {
                    config.Selected = false;
                }

                configuration.Selected = true;
                Log.InfoFormat("Selected : {0}", configuration);
                return Result.Ok();
            }
            return Result.Fail("Configuration not found");
        }

        public Result<Configuration> SetCurrentConfigurationByIdentity(Guid identity)
        {
            var configuration = Configurations.FirstOrDefault((config) => config.Identity == identity);
            if (configuration != null)
            {
                foreach (var config in Configurations)
                {
                    config.Selected = false;
                }

                configuration.Selected = true;
                Log.InfoFormat("Selected : {0}", configuration);
                return Result.Ok(configuration);
            }
            return Result.Fail<Configuration>("Configuration not found");
        }

        public Result Receive(Configuration configuration)
        {
            return Result.Fail("Not implemented");
        }

        /// <summary>
        /// Deserializes the file, and the chain stops at the first failing check with its message.
        /// The version check runs first, so HwVersion is non-empty before the duplicate check calls
        /// ToUpper on it. A duplicate means the same Version with a case-insensitively equal
        /// HwVersion. AssignCollections may change controls even when it fails, and then the
        /// configuration is not added.
        /// </summary>
        public Result<Configuration> AddConfiguration(string configurationFilePath, Version configuratorVersion)
        {
            return FileStore.Instance.XmlDeserialize<Configuration>(configurationFilePath, false)
                .Ensure((configuration) => HaveLowerVersion(configuration, configuratorVersion) && !string.IsNullOrEmpty(configuration.HwVersion), "Version not supported")
                .Ensure((configuration) => !Configurations.Any((config) => config.Version == configuration.Version && config.HwVersion.ToUpper() == configuration.HwVersion.ToUpper()), "Duplicate")
                .OnSuccess((configuration) => AssignCollections(configuration))
                .OnSuccess((configuration) => Configurations.Add(configuration));
        }

        /// <summary>
        /// Returns false only when the configuration's minimum version has a higher major, or the
        /// same major and a higher minor. Build and revision are ignored after the first check. For
        /// example, minimum 2.3.5 with configurator 2.3.1 gives true, while minimum 2.4 with 2.3.9
        /// gives false.
        /// </summary>
        public bool HaveLowerVersion(Configuration configuration, Version configuratorVersion)
        {
            // Throws if MinimumConfiguratorVersion is not a valid version string.
            var supportedVersion = new Version(configuration.MinimumConfiguratorVersion);
            if (supportedVersion <= configuratorVersion)
            {
                return true;
            }

            if (supportedVersion.Major > configuratorVersion.Major)
            {
                return false;
            }

            if (supportedVersion.Minor > configuratorVersion.Minor)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Among configurations for this hardware version, an exact major.minor match wins, and the
        /// last such match in list order is kept. Otherwise the highest version below the floor is
        /// chosen. For a floor of 3.2 and versions 4.0, 3.5, 3.1 and 2.9: 4.0 and 3.5 are skipped,
        /// 3.1 is taken, and 2.9 does not beat it.
        /// </summary>
        public Result<Configuration> GetSupportedConfigurationVersion(string lowestConfigurationVersion, string hwVersion)
        {
            if (string.IsNullOrEmpty(lowestConfigurationVersion) || string.IsNullOrEmpty(hwVersion))
            {
                return Result.Fail<Configuration>("Not supported");
            }

            var configurations = Configurations.Where((x) => string.Equals(x.HwVersion, hwVersion, StringComparison.CurrentCultureIgnoreCase)).ToList();
            var lowestConfigurationVersionInfo = new Version(lowestConfigurationVersion);
            Configuration selectedConfiguration = null;
            Version supportedVersion = null;
            foreach (var configuration in configurations)
            {
                var version = new Version(configuration.Version);
                if (version.Major > lowestConfigurationVersionInfo.Major)
                {
                    continue;
                }

                if (version.Major == lowestConfigurationVersionInfo.Major && version.Minor == lowestConfigurationVersionInfo.Minor)
                {
                    supportedVersion = version;
                    selectedConfiguration = configuration;
                    continue;
                }

                // Reached only when the minor differs, so this skips versions with the same major
                // and a higher minor.
                if (version.Major == lowestConfigurationVersionInfo.Major && version.Minor >= lowestConfigurationVersionInfo.Minor)
                {
                    continue;
                }

                // The first candidate below the floor is taken before the comparison, so the
                // comparison is never made against null.
                if (supportedVersion == null)
                {
                    supportedVersion = version;
                    selectedConfiguration = configuration;
                }

                if (supportedVersion < version)
                {
                    supportedVersion = version;
                    selectedConfiguration = configuration;
                }                
            }

            if (supportedVersion == null)
            {
                return Result.Fail<Configuration>("Not supported");
            }

            return Result.Ok(selectedConfiguration);
        }

        public Result<SeriesConfiguration> GetSeries(string seriesName)
        {
            // Casting a null FirstOrDefault result to Maybe gives an empty value, which ToResult
            // turns into the not-found failure. A series that has no values also fails.
            return Instance.Provide()
            .OnSuccess((configuration) => (Maybe<SeriesConfiguration>)configuration.SeriesConfigurations.FirstOrDefault(((x) => x.Name == seriesName)))
            .ToResult("Series not found")
            .Ensure((seriesConfiguration) => seriesConfiguration.SeriesValues.Count > 0, "Series do not have fields");
        }

        public Result<CollectionConfiguration> GetCollection(string collectionName)
        {
            return Instance.Provide()
                .OnSuccess((configuration) => (Maybe<CollectionConfiguration>)configuration.CollectionConfigurations.FirstOrDefault(((x) => x.Name == collectionName)))
                .ToResult("Collection not fount")
                .Ensure((collectionConfiguration) => collectionConfiguration.CollectionItems.Count > 0, "Collection have no items");
        }

        public Result<ListConfiguration> GetList(string listName)
        {
            // Unlike GetCollection, this does not reject an empty list, and its not-found message
            // mentions a collection.
            return Instance.Provide()
                .OnSuccess((configuration) => (Maybe<ListConfiguration>)configuration.ListConfigurations.FirstOrDefault(((x) => x.Name == listName)))
                .ToResult("Collection not found");
        }
    }
}
