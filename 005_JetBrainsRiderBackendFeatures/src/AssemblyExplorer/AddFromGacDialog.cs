/*
 * Lists the full path of every .dll in the reference assembly folders of all compile platforms,
 * offered to a library session. When the client picks some, the returned strings are parsed into
 * FileSystemPath values and handed to the caller's action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Core;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Platforms;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AssemblyExplorer
{
  [ShellComponent]
  public class AddFromGacDialog
  {
    [NotNull] private readonly PlatformManager myPlatformManager;

    public AddFromGacDialog(PlatformManager platformManager)
    {
      myPlatformManager = platformManager;
    }

    public void Init(RdAddLibrarySession session, [NotNull] Action<IReadOnlyCollection<FileSystemPath>> action)
    {
      session.LibraryPaths.Value = GetLibraries();
      session.Add.Set((list) =>
      {
        action.Invoke(list.Select(x => FileSystemPath.Parse(x)).ToList());
        return Unit.Instance;
      });
    }

    private List<string> GetLibraries()
    {
      // The set drops a file reached through more than one platform or folder, so each path is
      // offered once. The order of the resulting list is not guaranteed.
      var paths = new HashSet<VirtualFileSystemPath>();
      foreach (var platform in myPlatformManager.GetAllCompilePlatforms())
        foreach (var refAsmFolder in platform.ReferenceAssembliesFolders)
          foreach (var file in refAsmFolder.GetChildFiles("*.dll"))
            paths.Add(file);

      return paths.Select(x => x.FullPath).ToList();
    }
  }
}
