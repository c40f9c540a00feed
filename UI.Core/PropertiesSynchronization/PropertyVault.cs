using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using FMB.Portation;
using Jalterex.Functional;
using SerialPortWrapper.Response;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.PropertiesSynchronization
{
    /// <summary>
    /// Holds the tracked values of the configuration pages and keeps them in step with the device or a file:
    /// a track item keeps the value last read or written, its page keeps the value being edited.
    /// </summary>
    public class PropertyVault
    {
        private readonly List<ITrackItem> _trackItems = new List<ITrackItem>();

        public void RegisterTrackItems(ObservableCollection<ITrackItem> trackItems)
        {
            // Items are appended, not merged. Registering the same items twice makes each one
            // update twice.
            _trackItems.AddRange(trackItems);
        }

        public void Clean()
        {
            _trackItems.Clear();
        }

        /// <summary>
        /// Values read from the device: both the tracked value and the page take them.
        /// </summary>
        public Task<Result> UpdatePropertyVaultWithNewValues(List<ResponseValue> values)
        {
            var valuesById = new Dictionary<string, object>();
            foreach (var value in values)
            {
                // Keys on both sides are turned into strings so ids of different types still
                // match. A repeated key keeps its last value.
                valuesById[System.Convert.ToString(value.Key)] = value.Value;
            }

            foreach (var trackItem in _trackItems)
            {
                // Items without a value in this response keep their current values.
                if (valuesById.TryGetValue(trackItem.Id.ToString(), out var value))
                {
                    trackItem.Update(value);
                }
            }

            // The work is synchronous; the returned task is already complete and always Ok.
            return Task.FromResult(Result.Ok());
        }

        /// <summary>
        /// The items whose page value differs from the value last read or written.
        /// </summary>
        public Result<List<ITrackItem>> ResolveChanges()
        {
            // A snapshot list, so later edits do not change the result.
            return Result.Ok(_trackItems.Where(trackItem => trackItem.IsChanged).ToList());
        }

        /// <summary>
        /// The written items: their page values become the tracked values.
        /// </summary>
        public void UpdateVault(List<ITrackItem> trackItems)
        {
            foreach (var trackItem in trackItems)
            {
                // Afterwards the tracked value equals the page value, so these items no longer
                // count as changes.
                trackItem.Update(trackItem.GetModelValue());
            }
        }

        /// <summary>
        /// Values from a file: the pages take them, the tracked values stay, so they count as changes to write.
        /// </summary>
        public void SetProperties(ConfigurationPortation portation)
        {
            foreach (var item in portation.ConfigurationPortationItems)
            {
                // Every item sharing the id takes the value. File entries with no matching item
                // are ignored.
                foreach (var trackItem in _trackItems.Where(trackItem => trackItem.Id == item.Id))
                {
                    trackItem.UpdateModel(item.Value);
                }
            }
        }

        public Result<IEnumerable<ITrackItem>> GetTrackItems()
        {
            // This is the live list itself, so Clean or a later registration changes what callers
            // see.
            return Result.Ok<IEnumerable<ITrackItem>>(_trackItems);
        }
    }
}
