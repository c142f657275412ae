/*
 * Daemon stage that runs after the text-extraction stage and creates one ranges-marker process for
 * each completed text-extraction process. It applies only to visible-document passes, and it
 * passes each process the daemon process, its settings and the injected logger.
 */
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon.TextExtraction;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon;

[DaemonStage(Instantiation.DemandAnyThreadSafe, StagesBefore = new[] { typeof(TextExtractionDaemonStage) },
  HighlightingTypes = new[] { typeof(RiderSpellCheckingRangesMarkerStageProcess) })]
public class RiderSpellCheckingRangesMarkerStage : IModernDaemonStage
{
  private readonly ILogger myLogger;

  public RiderSpellCheckingRangesMarkerStage(ILogger logger)
  {
    myLogger = logger;
  }

  // Every other process kind, such as a global analysis pass, gets no markers from this stage.
  public bool IsApplicable(IPsiSourceFile sourceFile, DaemonProcessKind processKind) =>
    processKind == DaemonProcessKind.VISIBLE_DOCUMENT;

  public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings,
    DaemonProcessKind processKind)
  {
    // StagesBefore makes sure these processes have already finished; if there are none, no process
    // is yielded.
    var textExtractionDaemonStageProcesses = process.GetCompletedStageProcesses<ITextExtractionDaemonStageProcess>();
    foreach (var textExtractionDaemonStageProcess in textExtractionDaemonStageProcesses)
      yield return new RiderSpellCheckingRangesMarkerStageProcess(process, textExtractionDaemonStageProcess, settings, myLogger);
  }
}
