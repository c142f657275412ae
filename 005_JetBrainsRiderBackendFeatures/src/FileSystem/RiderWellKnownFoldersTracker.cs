using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.FileSystem
{
  /// <summary>
  /// Turns off folder watching in the base tracker; both overrides do nothing.
  /// </summary>
  [ShellComponent]
  public class RiderWellKnownFoldersTracker : WellKnownFoldersTracker
  {
    public RiderWellKnownFoldersTracker([NotNull] Lifetime lifetime, IFileSystemTracker fileSystemTracker)
      : base(fileSystemTracker, lifetime)
    {
    }

    /// <summary>
    /// The GAC root is not watched.
    /// </summary>
    protected override void TrackGacRoot(Lifetime lifetime)
    {
    }

    protected override void TrackWellKnownFolders(Lifetime lifetime)
    {
      // Not relevant to backends - this tracks MyDocuments and other folders for the front end to use in an open/save
      // dialog box
      // It's also expensive. If we need to install watchers, we should use IInvalidation on the ISolution
    }
  }
}
