// Stand-in for the vendor platform's WellKnownFoldersTracker: has the file system tracker follow the
// folders that the product always depends on (the GAC's root and other well-known folders).
using JetBrains.Lifetimes;

namespace JetBrains.Application.FileSystemTracker
{
  public abstract class WellKnownFoldersTracker
  {
    protected WellKnownFoldersTracker(IFileSystemTracker fileSystemTracker, Lifetime lifetime)
    {
      FileSystemTracker = fileSystemTracker;
      TrackGacRoot(lifetime);
      TrackWellKnownFolders(lifetime);
    }

    protected IFileSystemTracker FileSystemTracker { get; }

    protected abstract void TrackGacRoot(Lifetime lifetime);
    protected abstract void TrackWellKnownFolders(Lifetime lifetime);
  }
}
