/*
 * Searches the directories listed in the PATH environment variable for files with the given names.
 * It returns every existing match, ordered first by PATH entry and then by name.
 */
using System;
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Rider.PMC.Plugin.Options.Util {
  public static class PathUtil {
    public static List<VirtualFileSystemPath> FindFilesInPath(List<string> fileNames) {
      var paths = new List<VirtualFileSystemPath>();

      var interactionContext = InteractionContext.Local;
      var pathVar = interactionContext.EnvironmentInteraction.GetEnvironmentVariable("PATH");
      // A missing PATH gives an empty list.
      if (pathVar == null)
        return paths;

      // Windows separates PATH entries with ';', other systems with ':'.
      var pathElements = pathVar.Split(
        interactionContext.IsWindowsContext ? ';' : ':');

      foreach (var path in pathElements)
      foreach (var fileName in fileNames)
        try {
          // Any exception while parsing or combining skips just that directory and name pair, and
          // the search continues.
          var rawPath = VirtualFileSystemPathExtensions.ParseVirtualPathSafe(path, interactionContext)
                                                       .Combine(fileName);
          // Relative entries are skipped. For example, PATH '/usr/bin:/opt/bin' with name 'pwsh'
          // checks /usr/bin/pwsh and then /opt/bin/pwsh, and a file found in both is returned
          // twice.
          if (rawPath.IsAbsolute && rawPath.ExistsFile) {
            // Outside Windows the path is passed through GetFinalPathName before it is added.
            var finalPath =
              interactionContext.IsWindowsContext ?
                rawPath :
                FileSystemUtil.GetFinalPathName(rawPath, false);

            paths.Add(finalPath);
          }
        }
        catch (Exception) {
          // failed to combine path
        }

      return paths;
    }
  }
}
