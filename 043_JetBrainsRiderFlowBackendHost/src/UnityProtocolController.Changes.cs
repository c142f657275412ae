using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Threading;

namespace JetBrains.RiderFlow.BackendHost
{
  public partial class UnityProtocolController
  {
    /// <summary>
    /// A change of the editor's protocol instance file tries to connect anew, on the shell's thread.
    /// </summary>
    private void OnChangeAction(FileSystemChangeDelta delta)
    {
      myShellLocks.Queue(myLifetime, "UnityProtocolController.OnChangeAction", () => CreateProtocols(delta.NewPath));
    }
  }
}
