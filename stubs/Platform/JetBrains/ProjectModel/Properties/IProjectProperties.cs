// Stand-in for the vendor platform's IProjectProperties: the properties of a project, in each of
// its configurations.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties
{
  public interface IProjectProperties
  {
    ProjectLanguage DefaultLanguage { get; }
    /// <summary>The GUIDs of the project's types.</summary>
    ICollection<System.Guid> ProjectTypeGuids { get; }
    IEnumerable<IProjectConfiguration> GetActiveConfigurations();
  }
}
