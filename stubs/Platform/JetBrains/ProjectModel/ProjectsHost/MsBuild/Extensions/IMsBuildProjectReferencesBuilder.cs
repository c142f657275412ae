// Stand-in for the vendor platform's IMsBuildProjectReferencesBuilder: a component of the projects
// host that builds the references of the projects it applies to from their MSBuild evaluation, in
// place of the host's own reading of their Reference and ProjectReference items.
using System;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Update;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Extensions
{
  public interface IMsBuildProjectReferencesBuilder
  {
    bool IsApplicable(IProjectMark projectMark, IProjectProperties projectProperties);

    /// <summary>The project's references; null when the builder cannot tell them (the host's own reading stands).</summary>
    IProjectReferencesDescriptor BuildProjectReferences(IProjectMark projectMark, IProjectProperties projectProperties,
      MsBuildProject msBuildProject, Action<ProjectLoadDiagnostic> onProjectLoadDiagnostic);
  }
}
