/*
 * Mirrors the errors of one or more error managers into the frontend model's problem list.
 * Register subscribes to a provider's change and refresh events for a lifetime and seeds the
 * errors already present. When the lifetime ends, it unsubscribes and removes that manager's
 * problems. A concurrent map from each error to its mapped problem and owning manager is the
 * shared state. Frontend adds and removals are queued only when the matching map insert or removal
 * succeeds, so repeated errors and unknown removals have no effect.
 */
using System.Collections.Concurrent;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Rd;

namespace Rider.SqlProj.Worker.Problems
{
    internal class ProblemsMonitor
    {
        /// <summary>
        /// The stored problem object is the one later removed from the frontend, and the stored
        /// manager lets CleanAllErrors select one manager's entries.
        /// </summary>
        private readonly ConcurrentDictionary<DataSchemaError, DataSchemaErrorInfo> myErrorToIdMap =
            new ConcurrentDictionary<DataSchemaError, DataSchemaErrorInfo>();

        private readonly RdModel<SqlProjWorkerToFrontendModel> mySsdtWorkerFrontend;

        public ProblemsMonitor(RdModels rdModels)
        {
            mySsdtWorkerFrontend = rdModels.Frontend;
        }

        public void Register(Lifetime lifetime, IErrorProvider errorProvider)
        {
            // Bracket runs the first action now and the second when the lifetime terminates.
            lifetime.Bracket(
                () =>
                {
                    errorProvider.ErrorManager.ErrorsChanged += OnErrorManagerChanged;
                    errorProvider.ErrorManager.ErrorManagerRefreshed += OnErrorManagerRefreshed;

                    foreach (var e in errorProvider.ErrorManager.GetAllErrors())
                        AddError(e, errorProvider);
                },
                () =>
                {
                    errorProvider.ErrorManager.ErrorsChanged -= OnErrorManagerChanged;
                    errorProvider.ErrorManager.ErrorManagerRefreshed -= OnErrorManagerRefreshed;

                    CleanAllErrors(errorProvider.ErrorManager);
                });

            // Handlers are local functions capturing errorProvider; the -= calls still match
            // because delegates with the same target and method compare equal.
            void OnErrorManagerChanged(object sender, ErrorsChangedEventArgs e)
            {
                ErrorsChanged(e, errorProvider);
            }

            void OnErrorManagerRefreshed(object sender, ErrorEventArgs e)
            {
                ErrorManagerRefreshed(e, errorProvider);
            }
        }

        /// <summary>
        /// A refresh replaces the whole set: every entry of the event's manager is dropped before
        /// the event's errors are added again.
        /// </summary>
        private void ErrorManagerRefreshed(ErrorEventArgs e, IErrorProvider errorProvider)
        {
            CleanAllErrors(e.ErrorManager);

            foreach (var error in e.Errors)
                AddError(error, errorProvider);
        }

        /// <summary>
        /// Removals run before additions, so an error listed in both ends up present.
        /// </summary>
        private void ErrorsChanged(ErrorsChangedEventArgs e, IErrorProvider errorProvider)
        {
            foreach (var errors in e.ErrorsRemoved)
                RemoveError(errors);

            foreach (var error in e.ErrorsAdded)
                AddError(error, errorProvider);
        }

        private void CleanAllErrors(ErrorManager errorManager)
        {
            // ToArray snapshots the matching keys before RemoveError changes the map.
            foreach (var dataSchemaError in myErrorToIdMap
               .Where(x => x.Value.ErrorManager == errorManager)
               .Select(x => x.Key)
               .ToArray())
                RemoveError(dataSchemaError);
        }

        private void RemoveError(DataSchemaError dataSchemaError)
        {
            if (myErrorToIdMap.TryRemove(dataSchemaError, out var removedProblemInfo))
                mySsdtWorkerFrontend.InvokeOrQueueIfAlive(
                    mySsdtWorkerFrontend.Lifetime,
                    () => { mySsdtWorkerFrontend.Model.Problems.Remove(removedProblemInfo.RdProblem); });
        }

        private void AddError(DataSchemaError dataSchemaError, IErrorProvider errorProvider)
        {
            // The map insert runs before the add is queued, so a later removal finds the entry and
            // queues its removal after the add.
            var rdProblem = errorProvider.MapToRdProblem(dataSchemaError);
            // For an error already in the map, the freshly mapped problem is discarded and nothing
            // is sent.
            if (myErrorToIdMap.TryAdd(dataSchemaError, new DataSchemaErrorInfo(rdProblem,
                errorProvider.ErrorManager)))
                mySsdtWorkerFrontend.InvokeOrQueueIfAlive(mySsdtWorkerFrontend.Lifetime,
                    () => { mySsdtWorkerFrontend.Model.Problems.Add(rdProblem); });
        }

        private class DataSchemaErrorInfo
        {
            public DataSchemaErrorInfo(RdSqlProjWorkerProblem rdProblem, ErrorManager errorManager)
            {
                RdProblem = rdProblem;
                ErrorManager = errorManager;
            }

            public RdSqlProjWorkerProblem RdProblem { get; }
            public ErrorManager ErrorManager { get; }
        }
    }
}
