// Stand-in for the vendor platform's IMsBuildProjectLoadDiagnosticProvider: a shell component that
// tells what is wrong with a project that MSBuild loaded, from the project's evaluation.
using System.Collections.Generic;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public interface IMsBuildProjectLoadDiagnosticProvider
  {
    ICollection<ProjectLoadDiagnostic> CollectDiagnostic(IProjectMark projectMark, MsBuildProject msBuildProject);
  }
}
