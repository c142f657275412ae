// Stand-in for the vendor platform's IInteractionContext: a machine (this one, or a remote one)
// whose file system a path refers to and whose processes the IDE runs.
namespace JetBrains.Util
{
  public interface IInteractionContext
  {
    string ContextId { get; }
    bool IsWindowsContext { get; }
    IVirtualFileSystemInteraction VirtualFileSystemInteraction { get; }
  }
}
