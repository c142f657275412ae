// Stand-in for the vendor platform's safe delete of projects: through the product's helper, it takes
// the projects of the data context (and what they nest) out of the solution, first removing the other
// projects' references to them, and deletes their folders where the dialog asked so; the projects'
// reloads are held off meanwhile.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.SafeDeleteProjects
{
  public class SafeDeleteProjectsWorkflow : IRefactoringWorkflow
  {
    private readonly ISolution mySolution;
    private readonly SafeDeleteProjectsHelper myHelper;
    private List<IProjectToDelete> myProjects = new List<IProjectToDelete>();

    public SafeDeleteProjectsWorkflow(ISolution solution, SafeDeleteProjectsHelper helper)
    {
      mySolution = solution;
      myHelper = helper;
    }

    /// <summary>The dialog's choice: the projects' folders leave the disk too.</summary>
    public bool DeleteFiles { get; set; }

    /// <summary>The projects to delete, as the dialog lists them.</summary>
    public IReadOnlyList<IProjectToDelete> Projects => myProjects;

    public bool IsAvailable(IDataContext context) => myHelper.GetProjectsToDelete(mySolution, context).Count > 0;

    public bool Initialize(IDataContext context)
    {
      myProjects = myHelper.GetProjectsToDelete(mySolution, context);
      return myProjects.Count > 0;
    }

    public IRefactoringPage FirstPendingRefactoringPage => null;

    public IEnumerable<IConflict> FindConflicts(IProgressIndicator pi) => Enumerable.Empty<IConflict>();

    public bool Execute(IProgressIndicator pi)
    {
      using var reloads = new LifetimeDefinition();
      myHelper.SuspendAsyncProjectsReload(reloads.Lifetime, mySolution);
      foreach (var toDelete in myProjects.SelectMany(project => project.Children.Prepend(project)))
      {
        if (toDelete.Project is { } project)
          foreach (var reference in mySolution.GetAllProjects().Where(other => other != project)
                     .SelectMany(other => other.GetProjectReferences(null)).Where(reference => reference.ResolveResult() == project).ToList())
            myHelper.RemoveProjectReference(mySolution, reference);
        var locations = toDelete.GetLocationsToDelete().ToList();
        toDelete.RemoveProject(mySolution);
        if (DeleteFiles)
          foreach (var location in locations)
            myHelper.DeleteWithDisabledUndo(mySolution, location);
      }
      return true;
    }

    public void SuccessfulFinish(IProgressIndicator pi) => OnSuccessfullyFinished();

    public event EventHandler SuccessfullyFinished;

    public void OnSuccessfullyFinished() => SuccessfullyFinished?.Invoke(this, EventArgs.Empty);
  }
}
