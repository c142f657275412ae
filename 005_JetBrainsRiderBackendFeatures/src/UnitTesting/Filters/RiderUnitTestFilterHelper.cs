/*
 * Mirrors the state of the unit test tree filters into an RdUnitTestTreeDescriptor, which is the
 * model shared with the frontend, and applies the frontend's requests back to those filters.
 * Initialize wires three channels. The busy flag and the target framework lists flow from the
 * filters to the descriptor, with each update queued through IShellLocks under the helper's
 * lifetime. Select and Unselect requests and the search text flow from the descriptor to the
 * filters. Every subscription is bound to the lifetime passed to the constructor, so it ends when
 * that lifetime terminates.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.BindableLinq.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;
using JetBrains.Rider.Model;
using JetBrains.Util.Concurrency;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Filters
{
    /// <summary>
    /// Holds no filter state of its own; it only connects existing filters to the descriptor, and
    /// does nothing until Initialize is called.
    /// </summary>
    public class RiderUnitTestFilterHelper
    {
        private readonly Lifetime myLifetime;
        [NotNull] private readonly IShellLocks myLocks;
        [NotNull] private readonly RdUnitTestTreeDescriptor myTreeDescriptor;

        public RiderUnitTestFilterHelper(Lifetime lifetime,
                                         [NotNull] IShellLocks locks,
                                         [NotNull] RdUnitTestTreeDescriptor treeDescriptor)
        {
            myLifetime = lifetime;
            myLocks = locks;
            myTreeDescriptor = treeDescriptor;
        }

        public void Initialize([NotNull] CompoundUnitTestTreeFilter filter,
                               [NotNull] UnitTestTargetFrameworkFilter targetFrameworkFilter,
                               [NotNull] UnitTestTextFilter textFilter)
        {
            // Each busy value is queued through ExecuteOrQueueEx rather than written directly, so
            // the descriptor is only changed from the context the lock service runs it in.
            filter.IsBusy.ForEachValue(myLifetime, (lt, isBusy) =>
                myLocks.ExecuteOrQueueEx(myLifetime, "RiderUnitTestFilterHelper::IsBusy::Set",
                    () => myTreeDescriptor.IsBusy.SetValue(isBusy)));

            InitializeTargetFrameworkFilter(targetFrameworkFilter);
            InitializeTextFilter(textFilter);
        }

        /// <summary>
        /// Each target framework is sent as a moniker pairing its UniqueString, used as the key in
        /// both directions, with its UI presentation text.
        /// </summary>
        private void InitializeTargetFrameworkFilter(UnitTestTargetFrameworkFilter targetFrameworkFilter)
        {
            // AllValues is sorted by presentation text, so the frontend gets a stable, readable
            // order whatever order the filter holds its items in.
            targetFrameworkFilter.AllItems.ToSignal(myLifetime).Advise(myLifetime, value =>
                myLocks.ExecuteOrQueueEx(myLifetime,
                    "RiderUnitTestFilterHelper::TargetFrameworkFilter::AllValues::Set",
                    () => myTreeDescriptor.TfFilter.AllValues.Set(value.Select(tf =>
                        new RdUnitTestTargetFrameworkMoniker(tf.UniqueString,
                            tf.GetUIPresentation())).OrderBy(it => it.Presentation).ToList())));

            // SelectedValues is not sorted and keeps the filter's own order.
            targetFrameworkFilter.SelectedItems.ToSignal(myLifetime).Advise(myLifetime, value =>
                myLocks.ExecuteOrQueueEx(myLifetime,
                    "RiderUnitTestExplorerDescriptor::TargetFrameworkFilter::AllValues::Set",
                    () => myTreeDescriptor.TfFilter.SelectedValues.Set(value.Select(tf =>
                        new RdUnitTestTargetFrameworkMoniker(tf.UniqueString,
                            tf.GetUIPresentation())).ToList())));

            // Pushes the current lists straight away rather than through the lock queue, so the
            // descriptor holds values as soon as Initialize returns.
            myTreeDescriptor.TfFilter.AllValues.Set(targetFrameworkFilter.AllItems.Select(tf =>
                    new RdUnitTestTargetFrameworkMoniker(tf.UniqueString,
                        tf.GetUIPresentation())).OrderBy(it => it.Presentation)
                .ToList());

            myTreeDescriptor.TfFilter.SelectedValues.Set(targetFrameworkFilter.SelectedItems.Select(tf =>
                new RdUnitTestTargetFrameworkMoniker(tf.UniqueString,
                    tf.GetUIPresentation())).ToList());

            // A Select request carries a UniqueString. A string that matches none of AllItems is
            // ignored, and so is one that is already selected, so SelectedItems never gets
            // duplicates.
            myTreeDescriptor.TfFilter.Select.Advise(myLifetime, tfmUniqueString =>
            {
                using (UT.ReadLock(false))
                {
                    var selectedTf = targetFrameworkFilter.AllItems.FirstOrDefault(it => it.UniqueString == tfmUniqueString);
                    // The selection is copied into a list before the check, so the lookup does not
                    // run over the live collection.
                    var prevSelectedTf = targetFrameworkFilter.SelectedItems.ToList(); 
                    if (selectedTf != null && prevSelectedTf.All(it => it.UniqueString != tfmUniqueString)) 
                    {
                        targetFrameworkFilter.SelectedItems.Add(selectedTf);
                    }
                }
            });

            // An Unselect request removes only an item that is currently selected; an unknown or
            // already unselected UniqueString leaves the selection unchanged.
            myTreeDescriptor.TfFilter.Unselect.Advise(myLifetime, tfmUniqueString =>
            {
                using (UT.ReadLock(false))
                {
                    var unselectedTf = targetFrameworkFilter.SelectedItems.FirstOrDefault(it => it.UniqueString == tfmUniqueString);
                    if (unselectedTf != null)
                    {
                      targetFrameworkFilter.SelectedItems.Remove(unselectedTf);      
                    }
                }
            });
        }

        /// <summary>
        /// Text flows one way only, from the descriptor into SearchQuery; nothing here sends
        /// SearchQuery changes back to the descriptor.
        /// </summary>
        private void InitializeTextFilter(UnitTestTextFilter textFilter)
        {
            myTreeDescriptor.TextFilter.Advise(myLifetime, searchQuery => { textFilter.SearchQuery.SetValue(searchQuery); });

            // clears the filter sice the value is persisted between restarts otherwise
            textFilter.SearchQuery.SetValue(string.Empty);
        }
    }
}
