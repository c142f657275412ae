// Stand-in for the vendor platform's ProjectConfigurationValidator: the diagnostics of a project whose
// configurations do not match the solution's.
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  public static class ProjectConfigurationValidator
  {
    public class NoSolutionConfigurationDiagnostic : ProjectLoadWarning
    {
      public NoSolutionConfigurationDiagnostic(IProjectMark projectMark)
        : base(projectMark, $"The solution has no configuration for project '{projectMark.Name}'")
      {
      }
    }

    public class NoProjectConfigurationDiagnostic : ProjectLoadWarning
    {
      public NoProjectConfigurationDiagnostic(IProjectMark projectMark, SolutionConfigurationAndPlatform configuration)
        : base(projectMark, $"Project '{projectMark.Name}' has no configuration for the solution's '{configuration}'")
      {
      }
    }

    public class InvalidProjectConfigurationDiagnostic : ProjectLoadWarning
    {
      public InvalidProjectConfigurationDiagnostic(IProjectMark projectMark, SolutionConfigurationAndPlatform configuration)
        : base(projectMark, $"The configuration of project '{projectMark.Name}' for the solution's '{configuration}' is not one the project has")
      {
      }
    }
  }
}
