// Stand-in for the vendor platform's DaemonStateWithDescription: the state of a document's analysis, with what it is doing.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public sealed record DaemonStateWithDescription(DaemonState State, string Description);
}
