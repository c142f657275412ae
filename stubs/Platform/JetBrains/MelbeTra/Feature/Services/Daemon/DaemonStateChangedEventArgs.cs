// Stand-in for the vendor platform's DaemonStateChangedEventArgs: a document whose analysis went into a state.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public sealed record DaemonStateChangedEventArgs(JetBrains.DocumentModel.IDocument Document, DaemonState State);
}
