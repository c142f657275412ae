/*
 * Supplies C# code completion items from a Roslyn host, reached through the solution's
 * IRoslynFacade. The provider is available only for a C# source file in a project for which the
 * host reports at least one completion provider. Adding items builds request args from the context
 * and asks the host model for completions, but only in full evaluation mode. A non-empty result
 * goes to the base-class transformation, which adds the items to the collector. A later transform
 * step reads the items recorded under AddedItemsKey. Depending on a preference setting, it either
 * removes other collector items with the same display name or removes the recorded items
 * themselves.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.CSharp.CodeCompletion.Infrastructure;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.Rider.Backend.Features.CodeCompletion.Base;
using JetBrains.Rider.Backend.Features.CodeCompletion.LookupItems;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Roslyn.Host;
using JetBrains.Roslyn.Host.Facade;
using JetBrains.Roslyn.Host.Integration.Settings;
using JetBrains.Roslyn.Host.Models;

namespace JetBrains.Rider.Backend.Features.CodeCompletion
{
    [Language(typeof(CSharpLanguage), Instantiation.DemandAnyThreadSafe)]
    [ZoneMarker(typeof(ILanguageCSharpZone), typeof(IRoslynHostSupportZone))]
    public class RoslynCompletionProvider : RoslynCodeCompletionProviderBase
    {
        protected override bool IsAvailable(CSharpCodeCompletionContext context)
        {
            if (!context.BasicContext.Language.Is<CSharpLanguage>())
                return false;
            var project = context.BasicContext.SourceFile.GetProject();
            if (project == null)
                return false;
            var projectName = project.Name;

            var completionProvidersInfo = context.BasicContext.Solution
                .GetComponent<IRoslynFacade>()
                .ScopeFacade<IRoslynCompletionFacade, List<RdCompletionProviderInfo>>(
                    completionFacade => completionFacade.GetCompletionProvidersForProject(projectName));

            // A null or empty provider list from the host makes the provider unavailable for this
            // project.
            return completionProvidersInfo != null && completionProvidersInfo.Count != 0;
        }

        protected override bool AddLookupItems(CSharpCodeCompletionContext context, IItemsCollector collector)
        {
            var facade = context.BasicContext.Solution.GetComponent<IRoslynFacade>();
            var args = GetArgs(context);

            // The facade hands the args and the Roslyn model to CallForCompletions. A null result
            // is treated the same as an empty one below.
            var items = facade.ScopeModel<List<RdRoslynCodeCompletionItem>, RdRoslynCodeCompletionArgs>(args,
                (completionArgs, model) => CallForCompletions(context, completionArgs, model));

            if (items == null || items.Count == 0)
                return false;

            TransformAndAddItemsToCollector(context, collector, items);
            return true;
        }

        protected override void TransformItems(CSharpCodeCompletionContext context, IItemsCollector collector)
        {
            var settings = context.BasicContext.Solution.GetComponent<RoslynCompletionPreferredSettings>();
            // A true setting keeps the recorded Roslyn items and drops other items with the same
            // name. Otherwise the recorded items themselves are removed.
            var shouldKeepRoslynItems = settings.CompletionPreferredSettings.HasTrueValue();
            var roslynItems = context.GetData(AddedItemsKey);
            // With no items recorded under the key there is nothing to filter.
            if (roslynItems == null) return;
            FilterItems(collector, shouldKeepRoslynItems, roslynItems);
        }

        private List<RdRoslynCodeCompletionItem> CallForCompletions(CSharpCodeCompletionContext context,
            RdRoslynCodeCompletionArgs completionArgs,
            RoslynModel model)
        {
            var viewableValue = model.RoslynCodeCompletion.Maybe;

            // Without a completion model on the host side, an empty list is returned rather than
            // null.
            if (!viewableValue.HasValue)
                return new List<RdRoslynCodeCompletionItem>();

            // Only full evaluation mode queries the host; every other mode gets an empty list.
            if ((context.BasicContext.Parameters.EvaluationMode & EvaluationMode.Full) != 0)
            {
                var previousCompletionResult = GetPreviousRoslynLookUpItems(context);
                // When earlier Roslyn lookup items already exist, the host is not asked again.
                if (previousCompletionResult != null && previousCompletionResult.Count > 0)
                    return new List<RdRoslynCodeCompletionItem>();
                // Blocks until the host answers or FullTimeout is reached, and can be interrupted
                // while waiting.
                return viewableValue.Value.GetCompletionItems.SyncInterruptible(completionArgs, FullTimeout, 25);
            }

            return new List<RdRoslynCodeCompletionItem>();
        }

        private static void RemoveItemOrItsCopy(IItemsCollector collector, ILookupItem lookupItem,
            string itemName,
            bool keepOriginal)
        {
            if (keepOriginal)
            {
                // ToList takes a snapshot of the matches, so removing from the collector does not
                // alter the sequence being enumerated. For the name "Foo", every item showing
                // "Foo" is removed except the given instance.
                foreach (var item in collector.Items.Where(item =>
                    item.DisplayName.Text == itemName && !ReferenceEquals(item, lookupItem)).ToList())
                    collector.Remove(item);
            }
            else
            {
                collector.Remove(lookupItem);
            }
        }

        private static void FilterItems(IItemsCollector collector, bool shouldKeepRoslynItems,
            IDictionary<string, ILookupItem> roslynItems)
        {
            // Each entry pairs a display name with the item that was added under it.
            foreach (var (itemName, lookupItem) in roslynItems)
                RemoveItemOrItsCopy(collector, lookupItem, itemName, shouldKeepRoslynItems);
        }
    }
}
