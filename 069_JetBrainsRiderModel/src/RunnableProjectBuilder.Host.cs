/*
 * Builds a protocol RunnableProject from a project file and its run settings.
 */
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Rider.Model
{
  /// <summary>The protocol's runnable project of a project file.</summary>
  public static class RunnableProjectBuilder
  {
    /// <summary>
    /// Only the file path is converted, to its FullPath string. A null projectFile throws, and the
    /// lists are handed over as given.
    /// </summary>
    public static RunnableProject Create(string name, string fullName, VirtualFileSystemPath projectFile, RunnableProjectKind kind,
      List<ProjectOutput> projectOutputs, List<EnvironmentVariable> environmentVariables, string data, List<CustomAttribute> customAttributes) =>
      new RunnableProject(name, fullName, projectFile.FullPath, kind, projectOutputs, environmentVariables, data, customAttributes);
  }
}
