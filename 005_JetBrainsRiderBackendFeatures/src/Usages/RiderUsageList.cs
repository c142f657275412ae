/*
 * Builds a protocol list model of usage items from search occurrences and keeps it in step with
 * those occurrences for navigation and validity checks. AddUsages turns each occurrence into a
 * mergeable usage for range and frontend-document occurrences, or else a plain usage whose text
 * and icon come from the subclass's DescribeUsage, then appends the batch to Model.Items.
 * Occurrences and usages live in two parallel lists sharing one index, which is also the index
 * stored in each usage and carried back by navigation requests from Model. Stopwatches sum the
 * time spent per stage across batches, and their totals are logged only at trace level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Backend.Features.Microservices.Navigation;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Feature.Services.Tree;
using JetBrains.MelbeTra.Features.Web.Navigation.Microservices;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Usages
{
  /// <summary>
  /// Subclasses supply only DescribeUsage, which is used for occurrences that get no mergeable
  /// form.
  /// </summary>
  public abstract class RiderUsageList
  {
    private readonly ISolution mySolution;
    private readonly IconHost myIconHost;
    private readonly IOccurrenceBrowserDescriptor myDescriptor;
    /// <summary>
    /// Fetched once at construction; each usage gets one group per rule, in this order.
    /// </summary>
    private readonly IRiderUsageGroupingRule[] myRules;
    private readonly ILogger myLogger = Logger.GetLogger<RiderUsageList>();
    /// <summary>
    /// Parallel to myUsages: position i in both lists is the same item, and each usage stores that
    /// i as its index.
    /// </summary>
    private readonly List<IOccurrence> myOccurrences = new List<IOccurrence>();
    private readonly List<RdUsageBase> myUsages = new List<RdUsageBase>();
    private readonly JetBrains.Application.UI.PopupLayout.IMainWindowPopupWindowContext myMainWindowPopupWindowContext;
    private readonly OccurrenceInformationManager myOccurrenceInformationManager;
    private readonly IPsiFiles myPsiFiles;
    private readonly GeneratedCodeOccurrenceKindsProvider myGeneratedCodeOccurrenceKindsProvider;

    /// <summary>
    /// These are never reset, so their totals cover every AddUsages call made so far, including
    /// calls made after ClearUsages.
    /// </summary>
    private readonly Stopwatch myTotalStopwatch = new Stopwatch();
    private readonly Stopwatch myItemsStopwatch = new Stopwatch();
    private readonly Stopwatch myIconsStopwatch = new Stopwatch();
    private readonly Stopwatch myUpdateStopwatch = new Stopwatch();
    private readonly Stopwatch myGroupingItemsStopwatch = new Stopwatch();

    protected RiderUsageList(Lifetime lifetime, ISolution solution, IconHost iconHost,
      JetBrains.Application.UI.PopupLayout.IMainWindowPopupWindowContext mainWindowPopupWindowContext,
      [CanBeNull] IOccurrenceBrowserDescriptor descriptor)
    {
      mySolution = solution;
      myIconHost = iconHost;
      myDescriptor = descriptor;
      myMainWindowPopupWindowContext = mainWindowPopupWindowContext;
      var rulesComponent = solution.GetComponent<RiderUsageGroupingRules>();
      myRules = rulesComponent.GetRules();
      myOccurrenceInformationManager = mySolution.GetComponent<OccurrenceInformationManager>();
      myPsiFiles = mySolution.GetPsiServices().Files;
      myGeneratedCodeOccurrenceKindsProvider = mySolution.GetComponent<GeneratedCodeOccurrenceKindsProvider>();

      // Each list model gets a fresh id in the hyphenated GUID format.
      Model = new RdUsageList(Guid.NewGuid().ToString("D"), Unit.Instance);
      // The subscriptions last as long as the given lifetime; the requests carry indices into
      // myOccurrences.
      Model.NavigateTo.Advise(lifetime, NavigateTo);
      Model.NavigateToGroup.Advise(lifetime, NavigateToGroup);
      // Answers the model's per-item query with whether the occurrence at that index is still
      // valid.
      Model.UpdateItem.Set(UpdateItem);
    }

    public void Initialize([CanBeNull] IReadOnlyList<IOccurrence> occurrences)
    {
      // A null list leaves the model empty and logs nothing.
      if (occurrences != null)
      {
        AddUsages(occurrences, occurrences.Count);
        DumpTelemetryStats();
      }
    }

    public void DumpTelemetryStats()
    {
      var descriptor = myDescriptor;
      // The descriptor is read into a local first so the queued action uses that captured value;
      // with trace logging off, nothing is scheduled.
      if (!myLogger.IsEnabled(LoggingLevel.TRACE)) return;

      mySolution.Locks.ExecuteOrQueueReadLock("RiderUsageList::BenchmarkItems", () =>
      {
        // The label is the text of the first declared-element search target, or "?" when the
        // descriptor is not a search descriptor or has no such target.
        var name = (descriptor as SearchUsagesDescriptor)?.SearchTargets.OfType<DeclaredElementEnvoy<IDeclaredElement>>()
          .FirstOrDefault()?.Text ?? "?";
        myLogger.Trace()?.LogMeasuredTime("Total", myTotalStopwatch.ElapsedMilliseconds, name);
        myLogger.Trace()?.LogMeasuredTime("Items", myItemsStopwatch.ElapsedMilliseconds, name);
        myLogger.Trace()?.LogMeasuredTime("Icons", myIconsStopwatch.ElapsedMilliseconds, name);
        myLogger.Trace()?.LogMeasuredTime("Updates", myUpdateStopwatch.ElapsedMilliseconds, name);
        myLogger.Trace()?.LogMeasuredTime("Groups", myGroupingItemsStopwatch.ElapsedMilliseconds, name);
      });
    }

    /// <summary>
    /// count is used only as the capacity hint and in the log; items that are not IOccurrence are
    /// skipped, so the batch can be smaller than count.
    /// </summary>
    public void AddUsages(IEnumerable occurrences, int count)
    {
      var addedUsages = new List<RdUsageBase>(count);
      myLogger.Trace("Adding {0} usages in a single batch", count);
      using (CompilationContextCookie.OverrideOrCreate(UniversalModuleReferenceContext.Instance))
      {
        myTotalStopwatch.Start();
        foreach (var o in occurrences)
        {
          if (o is IOccurrence occurrence)
          {
            // The index is taken before the append, so it equals the item's position: after a
            // first batch of 3, the next batch starts at index 3.
            var usage = DoCreateUsage(myOccurrences.Count, occurrence);

            addedUsages.Add(usage);
            myOccurrences.Add(occurrence);
            myUsages.Add(usage);
          }
        }

        myTotalStopwatch.Stop();
        // The whole batch reaches the model in one call, even when it is empty.
        Model.Items.Add(addedUsages);
      }
    }

    private RdUsageBase DoCreateUsage(int index, IOccurrence occurrence)
    {
      myItemsStopwatch.Start();
      // The mergeable form is tried first; CreateMergeableUsage returns null for other occurrence
      // types, which fall back to CreateUsage.
      var usageModel = (CreateMergeableUsage(index, occurrence) ?? CreateUsage(index, occurrence));
      myItemsStopwatch.Stop();

      // The validity result is not used here; only its time is recorded.
      Update(usageModel, occurrence);
      return usageModel;
    }

    /// <summary>
    /// Ranges are tried in order: a frontend document range, then the navigation range of the
    /// element's first declaration in the project file, then a range occurrence with a cached
    /// source file; otherwise InvalidRange.
    /// </summary>
    private TextRange GetRangeForOccurrenceSlow(IOccurrence occurrence, [CanBeNull] IProjectFile projectItem)
    {
      var occurrenceToolsUsage = occurrence as FrontendDocumentRangeOccurrence;
      if (occurrenceToolsUsage != null)
        return occurrenceToolsUsage.GetTextRange();

      var elementOccurrence = occurrence as DeclaredElementOccurrence;
      if (elementOccurrence != null && projectItem != null)
      {
        // When the element is no longer valid, this falls through to the later cases.
        var element = elementOccurrence.DisplayElement.GetValidDeclaredElement();
        if (element != null)
        {
          var psiSourceFile = projectItem.ToSourceFile();
          if (psiSourceFile != null)
          {
            var declaredElement = element.GetDeclarationsIn(psiSourceFile).FirstOrDefault();
            if (declaredElement != null)
            {
              return declaredElement.GetNavigationRange().TextRange;
            }
          }
        }
      }

      var rangeOccurrence = occurrence as RangeOccurrence;
      if (rangeOccurrence != null && rangeOccurrence.CachedSourceFile != null)
        return rangeOccurrence.GetTextRange();

      return TextRange.InvalidRange;
    }

    private RdUsageBase CreateUsage(int index, IOccurrence occurrence)
    {
      var (s, richTextModel, id) = DescribeUsage(occurrence);

      myIconsStopwatch.Start();
      // A null icon id from the subclass yields a null icon.
      var icon = id == null ? null : myIconHost.Transform(id);
      myIconsStopwatch.Stop();

      var groups = CreateGroups(occurrence);

      var projectItem = GetProjectItem(occurrence);
      var range = GetRangeForOccurrenceSlow(occurrence, projectItem);

      // The start and end offsets come straight from the range, including when it is InvalidRange.
      var usageModel = new RdUsage(richTextModel, index, s, IsAccessedForReading(occurrence),
        IsAccessedForWriting(occurrence), range.StartOffset, range.EndOffset,
        projectItem?.CreateDocumentIdUnnormalized(), icon, groups, TryGetUsageReferenceType(occurrence),
        myGeneratedCodeOccurrenceKindsProvider.IsGenerated(occurrence));
      return usageModel;
    }

    private List<RdUsageGroup> CreateGroups(IOccurrence occurrence)
    {
      myGroupingItemsStopwatch.Start();
      // Each rule adds exactly one group, so the group list lines up with myRules.
      var groups = new List<RdUsageGroup>(myRules.Length);
      foreach (var rule in myRules)
      {
        groups.Add(rule.CreateModel(occurrence, myDescriptor));
      }

      myGroupingItemsStopwatch.Stop();
      return groups;
    }

    [CanBeNull]
    private IProjectFile GetProjectItem(IOccurrence occurrence)
    {
      // Null when no envoy exists, the element is no longer valid, or it is not a project file.
      return myOccurrenceInformationManager.GetProjectModelElementEnvoy(occurrence)?.GetValidProjectElement() as
        IProjectFile;
    }

    [CanBeNull]
    private RdUsageBase CreateMergeableUsage(int index, IOccurrence occurrence)
    {
      // Computed before the type tests so both branches report it.
      var isGeneratedInSolution = myGeneratedCodeOccurrenceKindsProvider.IsGenerated(occurrence);
      if (occurrence is RangeOccurrence rangeOccurrence)
      {
        var groups = CreateGroups(occurrence);

        myIconsStopwatch.Start();
        var icon = GetIcon(rangeOccurrence);
        myIconsStopwatch.Stop();
        var position = GetPositionModel(rangeOccurrence);

        // Uses the project file's document id and falls back to the source file when that file
        // carries a location.
        var rdDocumentId =
          GetProjectItem(occurrence)?.CreateDocumentIdUnnormalized() ??
          (rangeOccurrence.SourceFile as IPsiSourceFileWithLocation)?.CreateDocumentIdUnnormalized();
        var model = new RdMergeableUsage(position, index, rangeOccurrence.Line,
          IsAccessedForReading(occurrence), IsAccessedForWriting(occurrence),
          position.StartOffset, position.EndOffset, rdDocumentId, icon, groups,
          TryGetUsageReferenceType(occurrence),
          isGeneratedInSolution);
        return model;
      }

      if (occurrence is FrontendDocumentRangeOccurrence frontendOccurrence)
      {
        var groups = CreateGroups(occurrence);

        var position = GetPositionModel(frontendOccurrence);
        // Frontend occurrences are always marked as read, not written, and always get the empty
        // icon.
        var model = new RdMergeableUsage(position, index, frontendOccurrence.ReferenceData.LineText,
          true, false, position.StartOffset, position.EndOffset,
          GetProjectItem(frontendOccurrence)?.CreateDocumentIdUnnormalized(),
          myIconHost.Transform(PsiServicesThemedIcons.Empty.Id),
          groups,
          TryGetUsageReferenceType(occurrence),
          isGeneratedInSolution);
        return model;
      }

      return null;
    }

    [CanBeNull]
    private RdUsageReferenceType TryGetUsageReferenceType(IOccurrence occurrence)
    {
      // Other endpoint reference types fall through to the frontend check and then to null.
      if (occurrence is EndpointsReferenceOccurrence endpointsOccurrence)
      {
        if (endpointsOccurrence.ReferenceType == EndpointReferenceType.UrlSegmentReference)
          return new BackendUrlPathSegmentUsageReference();
        if (endpointsOccurrence.ReferenceType == EndpointReferenceType.QueryParameterReference)
          return new BackendUrlQueryParameterUsageReference();
      }

      if (occurrence is FrontendDocumentRangeOccurrence frontendOccurrence)
        return frontendOccurrence.ReferenceData.ReferenceType;

      return null;
    }

    private RdUsagePosition GetPositionModel(RangeOccurrence occurrence)
    {
      // Line and column come from the document coordinates, cast to int; the occurrence range and
      // the text range give two separate offset pairs.
      return new RdUsagePosition(
        (int) occurrence.DocumentCoords.Line,
        (int) occurrence.DocumentCoords.Column,
        occurrence.OccurrenceRange.StartOffset,
        occurrence.OccurrenceRange.EndOffset,
        occurrence.GetTextRange().StartOffset,
        occurrence.GetTextRange().EndOffset,
        occurrence.SourceFile.Document.Moniker
      );
    }

    private RdUsagePosition GetPositionModel(FrontendDocumentRangeOccurrence occurrence)
    {
      var projectFile = GetProjectItem(occurrence);
      return new RdUsagePosition(
        occurrence.ReferenceData.LineNumber + 1,
        occurrence.ReferenceData.StartOffsetInLine + 1,
        occurrence.ReferenceData.StartOffsetInLine,
        occurrence.ReferenceData.EndOffsetInLine,
        occurrence.ReferenceData.Position.StartOffset,
        occurrence.ReferenceData.Position.EndOffset,
        projectFile?.GetDocument()?.Moniker ?? string.Empty
      );
    }

    /// <summary>
    /// An occurrence that is not a reference is neither read nor written. Any access type other
    /// than WRITE counts as reading, and any other than READ counts as writing, so a type that is
    /// neither counts as both.
    /// </summary>
    private bool IsAccessedForReading(IOccurrence occurrence)
    {
      var reference = occurrence as ReferenceOccurrence;
      return reference != null && reference.AccessType != ReferenceAccessType.WRITE;
    }

    private bool IsAccessedForWriting(IOccurrence occurrence)
    {
      var reference = occurrence as ReferenceOccurrence;
      return reference != null && reference.AccessType != ReferenceAccessType.READ;
    }

    private IconModel GetIcon(RangeOccurrence occurrence)
    {
      var icon = OccurrencePresentationUtil.GetIcon(occurrence, occurrence.PresentationOptions, mySolution);
      return myIconHost.Transform(icon.Icon);
    }

    /// <summary>
    /// The index is taken as given, so an out-of-range index throws. Navigation is skipped when the
    /// occurrence has become invalid.
    /// </summary>
    private void NavigateTo(RdUsageNavigationData data)
    {
      ReadLockCookie.Execute(() =>
      {
        using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
        {
          Update(data.Index);

          if (myOccurrences[data.Index].IsValid)
          {
            myOccurrences[data.Index].Navigate(mySolution, myMainWindowPopupWindowContext.Source, data.RequestFocus);
          }
        }
      });
    }

    private void NavigateToGroup(RdUsageGroupNavigationData data)
    {
      ReadLockCookie.Execute(() =>
      {
        using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
        {
          // The first rule with a matching id is used; an unknown id or a rule that is not
          // navigable does nothing.
          var rule = myRules.FirstOrDefault(it => it.RuleId == data.GroupingRuleId);
          if (rule != null && rule.IsNavigateable)
          {
            rule.Navigate(myOccurrences[data.UsageIndex]);
          }
        }
      });
    }

    private bool UpdateItem(int index)
    {
      using (ReadLockCookie.Create())
      {
        return Update(index);
      }
    }

    private bool Update(int index)
    {
      // Only the upper bound is checked; a negative index would throw on the list access.
      if (index >= myUsages.Count)
        return false;

      return Update(myUsages[index], myOccurrences[index]);
    }

    private bool Update(RdUsageBase usage, IOccurrence occurrence)
    {
      try
      {
        myUpdateStopwatch.Start();

        // Validity is checked only when every document is committed; until then the item is
        // reported as still valid.
        if (myPsiFiles.AllDocumentsAreCommitted)
          return occurrence.IsValid;

        return true;
      }
      finally
      {
        myUpdateStopwatch.Stop();
      }
    }

    /// <summary>
    /// After clearing, myOccurrences.Count is 0 again, so the next batch's indices restart at 0.
    /// </summary>
    public void ClearUsages()
    {
      Model.Items.Clear();
      myUsages.Clear();
      myOccurrences.Clear();
    }

    [CanBeNull]
    public IOccurrence GetOccurence(int index)
    {
      if (index >= 0 && index < myOccurrences.Count)
        return myOccurrences[index];
      return null;
    }

    [CanBeNull]
    public RdUsageBase GetUsage(int index)
    {
      // The bound is myOccurrences.Count, which matches myUsages because both lists are always
      // added to and cleared together.
      if (index >= 0 && index < myOccurrences.Count)
        return myUsages[index];
      return null;
    }

    public RdUsageList Model { get; }


    [CanBeNull]
    public IRiderUsageGroupingRule GetGroupingRule(string ruleName)
    {
      // Returns null when no rule has that id; with duplicate ids, the first one wins.
      return myRules.FirstOrDefault(rule => rule.RuleId == ruleName);
    }

    /// <summary>
    /// Returns the text, rich text and icon id for a plain usage; a null icon id means no icon.
    /// </summary>
    protected abstract (string text, RichTextModel richtext, IconId icon) DescribeUsage(
      IOccurrence occurrence);
  }
}
