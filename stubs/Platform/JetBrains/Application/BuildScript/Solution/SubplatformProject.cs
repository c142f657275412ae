// Stand-in for the vendor build system's SubplatformProject: a project that a subplatform builds
// from the sources: its assembly and its project file in the product home.
using System.Reflection;
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Solution
{
  public sealed class SubplatformProject
  {
    private readonly FileSystemPath myProjectFile;

    public SubplatformProject(SubplatformName subplatformName, AssemblyName assemblyName, FileSystemPath projectFile)
    {
      SubplatformName = subplatformName;
      AssemblyName = assemblyName;
      myProjectFile = projectFile;
    }

    public SubplatformName SubplatformName { get; }
    public AssemblyName AssemblyName { get; }

    public FileSystemPath GetProjectFileAbsPath() => myProjectFile;
  }
}
