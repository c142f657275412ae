// Stand-in for the vendor platform's ProjectToAssemblyReferenceDescriptor: a reference to an assembly
// by its name and the file it is at.
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Update
{
  public sealed class ProjectToAssemblyReferenceDescriptor : IProjectReferenceDescriptor
  {
    public ProjectToAssemblyReferenceDescriptor(TargetFrameworkId targetFrameworkId, AssemblyNameInfo assemblyNameInfo, VirtualFileSystemPath hintLocation)
    {
      TargetFrameworkId = targetFrameworkId;
      AssemblyNameInfo = assemblyNameInfo;
      HintLocation = hintLocation;
    }

    public TargetFrameworkId TargetFrameworkId { get; }
    public AssemblyNameInfo AssemblyNameInfo { get; }
    public VirtualFileSystemPath HintLocation { get; }
  }
}
