// Stand-in for the vendor platform's TextExtractionDaemonStage: the stage that extracts the text of a file for the spell and
// grammar checkers (the code model's stand-in has no text to extract, so it makes no process).
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Features.ReSpeller.Daemon.TextExtraction
{
  [DaemonStage]
  public class TextExtractionDaemonStage : IDaemonStage
  {
    public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings, DaemonProcessKind processKind) =>
      System.Array.Empty<IDaemonStageProcess>();
  }
}
