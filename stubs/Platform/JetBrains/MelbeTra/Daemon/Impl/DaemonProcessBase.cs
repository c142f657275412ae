// Stand-in for the vendor platform's DaemonProcessBase: the analysis of one document of the solution.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  public abstract class DaemonProcessBase : IDaemonProcess
  {
    protected DaemonProcessBase(ISolution solution, IDocument document, IPsiSourceFile sourceFile)
    {
      Solution = solution;
      Document = document;
      SourceFile = sourceFile;
    }

    public ISolution Solution { get; }
    public IDocument Document { get; }
    public IPsiSourceFile SourceFile { get; }
  }
}
