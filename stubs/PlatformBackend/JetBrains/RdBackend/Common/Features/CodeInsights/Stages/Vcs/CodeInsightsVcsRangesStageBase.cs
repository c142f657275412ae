// Stand-in for the vendor platform's CodeInsightsVcsRangesStageBase: the stage of the
// version-control insights' ranges for the files of one language.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.RdBackend.Common.Features.CodeInsights.Stages.Vcs
{
  public abstract class CodeInsightsVcsRangesStageBase<TLanguage> : IDaemonStage where TLanguage : PsiLanguageType
  {
    protected abstract IDaemonStageProcess CreateProcess(IFile file, IDaemonProcess process);

    public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings, DaemonProcessKind processKind) =>
      process.Solution.GetPsiServices().Files.GetPsiFiles(process.SourceFile).Where(file => file.Language is TLanguage).Select(file => CreateProcess(file, process)).ToList();
  }
}
