/*
 * Daemon stage that produces CodeInsightsAiDocHighlighter results for a source file. It creates a
 * process only when the file has a primary PSI file and its language has an
 * IAiDocGenSupportProvider; otherwise it returns no processes.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.CodeInsights;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.DocGen;

[DaemonStage(HighlightingTypes = [typeof(CodeInsightsAiDocHighlighter)])]
public class CodeInsightsAiDocRangesStageBase(ILanguageManager languageManager) : IDaemonStage
{
  public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings, DaemonProcessKind processKind)
  {
    var psiFile = process.Solution.GetPsiServices().Files.GetPrimaryPsiFile(process.SourceFile);
    if (psiFile == null)
      return EmptyList<IDaemonStageProcess>.Instance;
    var aiDocGenSupportProvider = languageManager.TryGetService<IAiDocGenSupportProvider>(psiFile.Language);
    if (aiDocGenSupportProvider == null)
      return EmptyList<IDaemonStageProcess>.Instance;
    // One process per file receives the PSI file, the daemon process and the language's provider.
    return [new CodeInsightsAiDocRangesDaemonProcess(psiFile, process, aiDocGenSupportProvider)];
  }
}
