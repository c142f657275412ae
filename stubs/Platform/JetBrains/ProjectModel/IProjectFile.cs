// Stand-in for the vendor platform's IProjectFile: a file of the solution's project model (a host
// of the IDE's project model).
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel
{
  public interface IProjectFile : IProjectItem
  {
    void MarkReconciledWithExternalVersion();

    /// <summary>Whether the project names the file and it is not on disk.</summary>
    bool IsMissing { get; }

    IProjectFileProperties Properties { get; }
  }
}
