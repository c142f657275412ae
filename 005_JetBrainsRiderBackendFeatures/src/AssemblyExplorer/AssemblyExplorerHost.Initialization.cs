using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content;

namespace JetBrains.Rider.Backend.Features.AssemblyExplorer
{
  public partial class AssemblyExplorerHost
  {
    /// <summary>
    /// On the first operation, opens the solution's assembly explorer and follows its descriptor:
    /// the tree is not ready until the first update has been synced, and each requested update is
    /// synced (UpdateRequestedHandler) until the host's lifetime ends.
    /// </summary>
    private void EnsureInitialized()
    {
      if (myDescriptor != null)
        return;

      if (myAssemblyExplorerManager.Opened == null)
        myAssemblyExplorerManager.Open();
      myDescriptor = (AssemblyExplorerDescriptor) myAssemblyExplorerManager.Opened.Descriptor;
      SubscribeUpdateRequested();
      myLifetime.OnTermination(UnsubscribeUpdateRequested);
      UpdateReady();
      Descriptor.RequestFullUpdate();
    }
  }
}
