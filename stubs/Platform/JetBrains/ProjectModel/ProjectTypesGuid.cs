// Stand-in for the vendor platform's ProjectTypesGuid: the well-known project type GUIDs.
using System;

namespace JetBrains.ProjectModel
{
  public static class ProjectTypesGuid
  {
    public static readonly Guid CSharpProject = new Guid("FAE04EC0-301F-11D3-BF4B-00C04F79EFBC");
    public static readonly Guid SqlServerDatabaseProject = new Guid("00D1A9C2-B5F0-4AF3-8072-F6C62B433612");
    public static readonly Guid SolutionFolder = new Guid("2150E333-8FDC-42A3-9474-1A3956D46DE8");
    /// <summary>A program that the solution runs and debugs without building it (its file and start in the solution file).</summary>
    public static readonly Guid ExecutableProject = new Guid("911E67C6-3D85-4FCE-B560-20A9C3E3FF48");
  }
}
