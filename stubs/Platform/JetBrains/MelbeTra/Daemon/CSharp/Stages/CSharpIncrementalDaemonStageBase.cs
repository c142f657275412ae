// Stand-in for the vendor platform's CSharpIncrementalDaemonStageBase: a stage of the analysis of C#
// files, whose process gets the document's C# file (null where it has none).
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Tree;

namespace JetBrains.MelbeTra.Daemon.CSharp.Stages
{
  public abstract class CSharpIncrementalDaemonStageBase : IDaemonStage
  {
    public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings, DaemonProcessKind processKind)
    {
      if (process.SourceFile.GetPrimaryPsiFile() is not ICSharpFile file) return [];
      return [CreateProcess(process, settings, processKind, file)];
    }

    protected abstract IDaemonStageProcess CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings, DaemonProcessKind processKind, ICSharpFile file);
  }
}
