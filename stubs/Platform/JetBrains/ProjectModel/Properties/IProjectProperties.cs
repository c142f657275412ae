// Stand-in for the vendor platform's IProjectProperties: the properties of a project: its kind and
// language, its types, and its configurations (one per target framework).
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties
{
  public interface IProjectProperties
  {
    ProjectKind ProjectKind { get; }
    ProjectLanguage DefaultLanguage { get; }
    /// <summary>The GUIDs of the project's types.</summary>
    ICollection<System.Guid> ProjectTypeGuids { get; }
    IProjectConfigurations ActiveConfigurations { get; }
    IEnumerable<IProjectConfiguration> GetActiveConfigurations();
    /// <summary>The SDK of an SDK-style project, null for another project.</summary>
    DotNetCorePlatform DotNetCorePlatform { get; }
    /// <summary>The build settings of the project's language (managed ones for C# and VB), null for others.</summary>
    IBuildSettings BuildSettings { get; }
  }
}
