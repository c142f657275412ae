// Stand-in for the vendor platform's descriptors of a project's references: what the projects host
// builds a project's references from (each reference with its properties).
using System.Collections.Generic;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Update
{
  public interface IProjectReferencesDescriptor
  {
    IReadOnlyList<Pair<IProjectReferenceDescriptor, IProjectReferenceProperties>> References { get; }
  }

  /// <summary>A reference of a project, for the target framework of the project's part it comes from.</summary>
  public interface IProjectReferenceDescriptor
  {
    TargetFrameworkId TargetFrameworkId { get; }
  }
}
