/*
 * Feeds C# completion with items produced by external completion tasks, then reconciles them with
 * the other items in the list. AddLookupItems pulls finished results from the task jobs stored in
 * the completion parameters, adds them to the collector and records each one by display name in a
 * per-context dictionary. TransformItems later reads that dictionary and, depending on a solution
 * setting, removes either the same-named non-external items or the recorded external items. A
 * job's IsConsumed flag stays set between the light and full evaluation passes, so results taken
 * in one pass are not added again in the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Completion.ExternalProviders;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems.Impl;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.VisualStyles;
using JetBrains.MelbeTra.Feature.Services.CSharp.CodeCompletion.Infrastructure;
using JetBrains.MelbeTra.Feature.Services.Lookup;
using JetBrains.MelbeTra.Features.Intellisense.CodeCompletion.CSharp;
using JetBrains.MelbeTra.Features.Intellisense.CodeCompletion.CSharp.Rules;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Caches2;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Backend.Features.CodeCompletion.ExternalProviders.Roslyn;
using JetBrains.Roslyn.Host;
using JetBrains.Roslyn.Host.Integration.Settings;
using JetBrains.Threading;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.CodeCompletion;

// Mainly we need it to have knowledge about what items have been suggested in the collector

[Language(typeof(CSharpLanguage), Instantiation.DemandAnyThreadSafe)]
[ZoneMarker(typeof(ILanguageCSharpZone), typeof(IRoslynHostSupportZone))]
public class ExternalCompletionProvider : CSharpItemsProviderBase<CSharpCodeCompletionContext>
{
  /// <summary>
  /// The provider runs in both the light and the full pass: the light pass takes only tasks that
  /// have already finished, and the full pass waits for the rest.
  /// </summary>
  public override EvaluationMode SupportedEvaluationMode => EvaluationMode.LightAndFull;

  /// <summary>
  /// This timeout applies to each job separately, so three unfinished jobs can hold a full pass for
  /// up to six seconds.
  /// </summary>
  private static TimeSpan FullTimeout => TimeSpan.FromSeconds(2);

  protected override bool AddLookupItems(
    CSharpCodeCompletionContext context,
    IItemsCollector collector
  )
  {
    // With an eternal lifetime, each wait in the full pass ends only when the task finishes or
    // FullTimeout runs out.
    var completions = TryGetCompletions(context, Lifetime.Eternal);
    if (completions.Count == 0) return false;

    TransformAndAddItemsToCollector(context, collector, completions);
    return true;
  }

  protected override void TransformItems(
    CSharpCodeCompletionContext context,
    IItemsCollector collector
  )
  {
    var isExternalPreferred = context.BasicContext.Solution
      .GetComponent<RoslynCompletionPreferredSettings>()
      .CompletionPreferredSettings.HasTrueValue();

    var externalItems = context.GetData(myAddedItemsKey)
      ?.Where(it => it.Value is ExternalLookupItemBase)
      .ToDictionary(it => it.Key, it => it.Value);

    // The dictionary exists only if AddItem ran for this context, so a null here means no external
    // items were added and there is nothing to filter.
    if (externalItems is null)
    {
      return;
    }

    FilterItems(collector, isExternalPreferred, externalItems);
  }

  private static readonly ILogger ourLogger = Logger.GetLogger<RoslynCompletionProvider>();

  private static void FilterItems(
    IItemsCollector collector,
    bool isExternalPreferred,
    Dictionary<string, ILookupItem> externalItems
  )
  {
    // Collector items are copied to a list first, because items are removed from the collector
    // inside the loop.
    var items = collector.Items.ToList();
    if (isExternalPreferred)
    {
      foreach (var item in items)
      {
        // Matching is by display text, so an external "ToString" removes a non-external "ToString"
        // while the external item itself is kept.
        if (externalItems.Keys.Contains(item.DisplayName.Text))
        {
          if (item is ExternalLookupItemBase) continue;

          collector.Remove(item);
        }
      }
    }
    else
    {
      // When native items are preferred, every external item recorded in the dictionary is taken
      // out and the native items are left as they are.
      foreach (var item in externalItems.Values)
      {
        collector.Remove(item);
      }
    }
  }

  private List<ILookupItem> TryGetCompletions(CSharpCodeCompletionContext context, Lifetime lifetime)
  {
    var tasks = context.BasicContext.Parameters.AdditionalDataContext.GetData(ExternalProvidersRegister.CompletionsTaskKey);
    // With no task list in the parameters, the result is empty and AddLookupItems reports that it
    // added nothing.
    if (tasks is null) return new List<ILookupItem>();

    var mode = context.BasicContext.Parameters.EvaluationMode;

    ourLogger.Info($"Trying to get completions for {context.BasicContext.Parameters.EvaluationMode} mode");
    var externalItems = new List<ILookupItem>();
    foreach (var job in tasks)
    {
      // A job consumed in an earlier pass is skipped, so its results are not added twice.
      if (job.IsConsumed) continue;
      var task = job.Task;

      // When the mode has both flags and the task has already finished, this branch wins and no
      // wait happens.
      if ((mode & EvaluationMode.Light) != 0 && task.IsCompletedSuccessfully())
      {
        externalItems.AddRange(task.Result);
        job.IsConsumed = true;
      }
      else if ((mode & EvaluationMode.Full) != 0)
      {
        try
        {
          JetDispatcherEx.WaitInterruptible(task, FullTimeout, lifetime);
          if (task.IsCompletedSuccessfully())
          {
            var result = task.Result;
            externalItems.AddRange(result);
            job.IsConsumed = true;
          }
        }
        catch (TimeoutException e)
        {
          // After a timeout the job stays unconsumed, so a later pass can still collect its
          // results.
          ourLogger.Warn(e);
        }
        catch (Exception e)
        {
          // Cancellation is rethrown so that completion is aborted rather than logged as an error.
          if (e.IsOperationCanceled()) throw;

          ourLogger.Error(e);
        }
      }
    }

    ourLogger.Info($"Finish getting completions for {context.BasicContext.Parameters.EvaluationMode} mode");

    return externalItems;
  }

  private void TransformAndAddItemsToCollector(
    CSharpCodeCompletionContext context,
    IItemsCollector collector,
    List<ILookupItem> completions
  )
  {
    foreach (var item in completions)
    {
      AddItem(context, collector, item);
    }
  }

  private void AddItem(CSharpCodeCompletionContext context, IItemsCollector collector, ILookupItem item)
  {
    // The item is added to the collector even when its name is already recorded.
    collector.Add(item);

    var addedItems = context.GetData(myAddedItemsKey);
    if (addedItems is null)
    {
      addedItems = new Dictionary<string, ILookupItem>();
      context.PutData(myAddedItemsKey, addedItems);
    }

    // If two items share a display name, only the first stays in the dictionary that
    // TransformItems filters by.
    if (addedItems.Keys.Contains(item.DisplayName.Text)) return;
    addedItems.Add(item.DisplayName.Text, item);
  }

  private static readonly string ourAddedItemsKeyName = $"Added_{typeof(ExternalCompletionProvider).FullName}_Items";

  private readonly Key<IDictionary<string, ILookupItem>> myAddedItemsKey =
    new(ourAddedItemsKeyName);
}

/// <summary>
/// TransformItems tells external items apart from native ones by this base type.
/// </summary>
public abstract class ExternalLookupItemBase : TextLookupItemBase, IDescriptionProvidingLookupItem
{
  public abstract RichTextBlock GetDescription();
}
