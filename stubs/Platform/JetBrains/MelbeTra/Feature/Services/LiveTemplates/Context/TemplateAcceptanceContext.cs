// Stand-in for the vendor platform's TemplateAcceptanceContext: where templates would be used (the
// solution, and the project, if any), which decides the scopes they are offered in.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context
{
  public class TemplateAcceptanceContext
  {
    private readonly IProject myProject;

    public TemplateAcceptanceContext(ISolution solution, IProject project = null)
    {
      Solution = solution;
      myProject = project;
    }

    public ISolution Solution { get; }

    /// <summary>The project the templates would be used in, null where there is none.</summary>
    public IProject GetProject() => myProject;
  }
}
