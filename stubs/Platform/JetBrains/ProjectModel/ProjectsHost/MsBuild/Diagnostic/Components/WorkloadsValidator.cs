// Stand-in for the vendor platform's WorkloadsValidator: the diagnostic of a project that needs .NET
// workloads that are not installed.
using System.Collections.Generic;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic.Components
{
  public static class WorkloadsValidator
  {
    public class MissingWorkloadDiagnostic : ProjectLoadError
    {
      public MissingWorkloadDiagnostic(IProjectMark projectMark, List<string> workloads)
        : base(projectMark, $"Project '{projectMark.Name}' needs the .NET workloads {string.Join(", ", workloads)}, which are not installed")
      {
      }
    }
  }
}
