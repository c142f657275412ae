// Stand-in for the vendor platform's MsBuildProjectPersister: writes the project files that an MSBuild
// session changed, through the projects host's file content tracker (the whole file, or a change of
// its lines).
using System;
using JetBrains.ProjectModel.ProjectsHost.LiveTracking;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  [ProjectsHostComponent]
  public class MsBuildProjectPersister
  {
    private readonly FileContentTracker myFileContentTracker;

    public MsBuildProjectPersister(FileContentTracker fileContentTracker, MsBuildSessionHolder sessionHolder, ILogger logger)
    {
      myFileContentTracker = fileContentTracker;
      Logger = logger;
    }

    protected ILogger Logger { get; }

    public void Persist(VirtualFileSystemPath location, string content) => PersistImpl(location, content);

    public void PersistChange(VirtualFileSystemPath location, SimpleTextDiff diff, Action<SimpleTextDiffConflictException> onError) =>
      PersistChangeImpl(location, diff, onError);

    protected virtual void PersistImpl(VirtualFileSystemPath location, string content) => myFileContentTracker.Write(location, content);

    protected virtual void PersistChangeImpl(VirtualFileSystemPath location, SimpleTextDiff diff, Action<SimpleTextDiffConflictException> onError) =>
      myFileContentTracker.ApplyChange(location, diff, onError);
  }
}
