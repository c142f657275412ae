/*
 * Adapts the completion host for solution use. It hands every dependency to the base
 * CompletionHost and subscribes statisticsManager.Reset to a protocol signal that resets
 * completion statistics. It also runs item completion under a UI-context update suppression unless
 * the chosen item allows asynchronous behaviour. The suppressor is the only state this class adds;
 * it is taken in the constructor and held only for the duration of a single completion call.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentManagers;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Completion;
using JetBrains.RdBackend.Common.Features.LiveTemplates;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.RdBackend.Common.Features.TypingAssist;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.PreferencePolicy;
using JetBrains.MelbeTra.Feature.Services.Lookup;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files.SandboxFiles;
using JetBrains.Rider.Backend.Features.Services;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Completion
{
  [SolutionComponent]
  public class RiderCompletionHost : CompletionHost
  {
    /// <summary>
    /// Scope provider used only in CompleteHandlerAsync to hold back UI context updates while a
    /// non-asynchronous item is being completed.
    /// </summary>
    [NotNull] private readonly RiderUiContextUpdateSuppressor myUIContextUpdateSuppressor;


    public RiderCompletionHost(Lifetime lifetime,
      [NotNull] ISolution solution,
      [NotNull] IntellisenseManager intellisenseManager,
      [NotNull] ILookupWindowManager lookupWindowManager,
      [NotNull] IIntellisenseAvailabilityService intellisenseAvailabilityService,
      [NotNull] ILogger logger,
      [NotNull] IconHostBase iconHost,
      [NotNull] IShellLocks locks,
      [NotNull] TypingSessionsBase typingSessions,
      [NotNull] ITextControlHost textControlHost,
      [NotNull] ISettingsStore settingsStore,
      [NotNull] DocumentManager documentManager,
      [NotNull] PsiIconManager psiIconManager,
      [NotNull] SandboxFilesManager sandboxFileManager,
      [NotNull] ICompletionStatisticsManager statisticsManager,
      [NotNull] RiderHotspotSessionExecutor hotspotSessionExecutor,
      [NotNull] CompletionSessionInfoCollector sessionInfoCollector,
      [NotNull] RiderUiContextUpdateSuppressor uiContextUpdateSuppressor
    )
      : base(lifetime, 
        solution, 
        intellisenseManager, 
        lookupWindowManager,
        intellisenseAvailabilityService, 
        logger, 
        iconHost, 
        locks,
        typingSessions, 
        textControlHost, 
        settingsStore, 
        documentManager, 
        psiIconManager,
        sandboxFileManager, 
        statisticsManager, 
        hotspotSessionExecutor,
        sessionInfoCollector
      )
    {
      myUIContextUpdateSuppressor = uiContextUpdateSuppressor;
      // The subscription is bound to the component lifetime, so resets stop being forwarded once
      // that lifetime terminates; each firing of the signal calls statisticsManager.Reset.
      solution.GetProtocolSolution().GetRiderProjectDocumentOperationModel().ResetCompletionStatistics.Advise(lifetime, statisticsManager.Reset);
    }

    /// <summary>
    /// Both paths delegate to the base handler and return its result unchanged; they differ only in
    /// whether UI context updates are suppressed while the base handler runs.
    /// </summary>
    protected override async Task<bool> CompleteHandlerAsync(ITextControl textControl, CompleteData completeData)
    {
      // Items that allow asynchronous behaviour skip suppression, so context updates may happen
      // while the awaited base handler is still pending.
      if (completeData.Item.AsyncBehaviorAllowed)
        return await base.CompleteHandlerAsync(textControl, completeData);
      
      // The using block keeps suppression active across the await and disposes it when the base
      // handler returns or throws, so updates resume even on failure.
      using (myUIContextUpdateSuppressor.Suppress())
      {
        return await base.CompleteHandlerAsync(textControl, completeData);
      }
    }

  }
}
