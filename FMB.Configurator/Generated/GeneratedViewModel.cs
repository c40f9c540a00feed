/*
 * Builds a view's controls from its configuration. While the view is active, it also polls LLS ids
 * about once per second and hands them to each LlsControl inside a group box. Init starts the poll
 * loop with a fresh token source, and cleanup cancels it.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;
using DevExpress.Mvvm.Native;
using Jalterex.WPF.Base;
using System.Collections.ObjectModel;
using UI.Core;
using UI.Core.Config;
using UI.Core.Factory.Controls;
using UI.Core.Interfaces;

namespace FMB.Configurator.Generated
{
    public class GeneratedViewModel : ViewModelAbstract<ViewConfiguration, GeneratedModel>
    {
        readonly CommandExecutor _commandExecutor;
        CancellationTokenSource _cancellationTokenSource;

        public GeneratedViewModel(CommandExecutor commandExecutor)
        {
            _commandExecutor = commandExecutor;
            Model = new GeneratedModel();
        }

        public override Result AssignParameters(ViewConfiguration configuration)
        {
            // Controls are rebuilt from UiControls on every call, and the call always returns
            // success.
            Model.Controls = Generators.GenerateControls(configuration.UiControls);
            return Result.Ok();
        }

        public sealed override GeneratedModel Model { get; set; }

        async Task InfiniteScan(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                var result = await _commandExecutor.GetActualLlsIds(cancellationToken);

                if (result.IsFailure)
                {
                    // After a failed scan it waits two seconds and retries, leaving the controls'
                    // ids unchanged.
                    await TaskEx.Delay(2000, cancellationToken); //Wait before next try in case if error occured
                    continue;
                }

                // Each successful scan builds a new collection, and every LlsControl gets that
                // same instance.
                var ids = new ObservableCollection<int>();
                result.Value.ForEach(x => ids.Add(x));

                // Only an LlsControl directly inside a GroupBoxControl is reached.
                foreach (var llsControl in Model.Controls.OfType<GroupBoxControl>().SelectMany(x => x.Controls).OfType<LlsControl>())
                {
                    llsControl.Ids = ids;
                }

                try
                {
                    await TaskEx.Delay(1000, cancellationToken); //Update every second. E.i rescan LLS
                }
                catch (System.Exception)
                {
                    // Cancelling during this delay throws, which ends the loop.
                    break;
                }
            }

        }

        /// <summary>
        /// Handles OnChangedInit event
        /// </summary>
        public override void OnChangedInit()
        {
            // A scan starts only when none exists or the last one was cancelled, so repeated inits
            // don't start parallel loops.
            if (_cancellationTokenSource == null || _cancellationTokenSource != null && _cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource = new CancellationTokenSource();
                InfiniteScan(_cancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Handles OnChangeCleanup event
        /// </summary>
        public override void OnChangeCleanup()
        {
            _cancellationTokenSource.Cancel();
        }
    }
}
