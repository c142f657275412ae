// Stand-in for the vendor platform's IDaemonProcess: the analysis of one file's document.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonProcess
  {
    IPsiSourceFile SourceFile { get; }
    IDocument Document { get; }
  }
}
