// Stand-in for the vendor platform's CompletionHost: the completion sessions of the IDE's editors,
// whose items the code model's completion makes. That completion is not here (a host): no session
// gets items, so no item is completed.
using System.Threading.Tasks;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.PreferencePolicy;
using JetBrains.MelbeTra.Feature.Services.Lookup;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files.SandboxFiles;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.LiveTemplates;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.RdBackend.Common.Features.TypingAssist;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Completion
{
  public class CompletionHost
  {
    public CompletionHost(Lifetime lifetime, ISolution solution, IntellisenseManager intellisenseManager, ILookupWindowManager lookupWindowManager,
      IIntellisenseAvailabilityService intellisenseAvailabilityService, ILogger logger, IconHostBase iconHost, IShellLocks locks,
      TypingSessionsBase typingSessions, ITextControlHost textControlHost, ISettingsStore settingsStore, DocumentManager documentManager,
      PsiIconManager psiIconManager, SandboxFilesManager sandboxFileManager, ICompletionStatisticsManager statisticsManager,
      RiderHotspotSessionExecutor hotspotSessionExecutor, CompletionSessionInfoCollector sessionInfoCollector)
    {
    }

    /// <summary>Inserts the chosen item in the editor; whether it was.</summary>
    protected virtual Task<bool> CompleteHandlerAsync(ITextControl textControl, CompleteData completeData) => Task.FromResult(false);
  }
}
