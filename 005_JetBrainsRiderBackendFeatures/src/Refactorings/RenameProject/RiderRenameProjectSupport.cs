/*
 * Renames a project inside the solution structure for the rename-project refactoring and reports
 * the result to the frontend. RenameProjectSupport hands out a RiderRenameInSolutionAction. Its
 * Commit renames the project through the solution host and stores the new mark, which Rollback and
 * GetNewProject depend on. Start and finish hooks toggle the protocol flag for an active project
 * rename, and a successful finish sends the old and new project paths together with the project
 * id.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Rd.Base;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Refactorings.RenameProject;

namespace JetBrains.Rider.Backend.Features.Refactorings.RenameProject
{
  public class RiderRenameInSolutionAction : IRenameInSolutionAction
  {
    private readonly RenameProjectDataModel myModel;
    private readonly ISolutionHost mySolutionHost;

    /// <summary>
    /// Null until Commit succeeds and null again after Rollback; GetNewProject fails while it is
    /// unset.
    /// </summary>
    [CanBeNull]
    public IProjectMark NewProjectMark { get; private set; }

    public RiderRenameInSolutionAction(RenameProjectDataModel model)
    {
      myModel = model;
      mySolutionHost = myModel.Solution.ProjectsHostContainer().GetComponent<ISolutionHost>();
    }

    public string Name => "Rename project in the solution";

    public void Commit()
    {
      // The solution host is given the project path relative to the solution directory where that
      // is possible, e.g. MyApp/MyApp.csproj for a project below it.
      var path = myModel.NewProjectFile.TryMakeRelativeTo(myModel.Solution.SolutionDirectory).FullPath;
      var projectMark = myModel.Project.GetProjectMark().NotNull("projectMark != null");
      NewProjectMark = mySolutionHost.RenameProject(projectMark, myModel.Name, path);
    }

    public void Rollback()
    {
      // Rollback does nothing before Commit or after an earlier rollback, because the mark is
      // cleared here.
      if (NewProjectMark != null)
      {
        var path = myModel.OldProjectFile.TryMakeRelativeTo(myModel.Solution.SolutionDirectory).FullPath;
        mySolutionHost.RenameProject(NewProjectMark, myModel.OriginalName, path);
        NewProjectMark = null;
      }
    }

    public IProject GetNewProject()
    {
      return myModel.Solution.GetProjectByMark(NewProjectMark).NotNull("Unable to create project with the new name");
    }
  }

  [ShellComponent]
  public class RiderRenameProjectSupport : RenameProjectSupport
  {
    public override IRenameInSolutionAction
      CreateRenameInSolutionAction(RenameProjectDataModel model) => new RiderRenameInSolutionAction(model);

    /// <summary>
    /// A solution folder with the same name does not count as a clash; only a real project does.
    /// </summary>
    public override bool HasProjectInSolution(RenameProjectDataModel model, string name) => model.Solution.ProjectsHostContainer().GetComponent<ISolutionStructureContainer>()
      .GetProjectsByName(name).Any(x => !x.IsSolutionFolder);
    public override RenameProjectTransaction.IProjectModelFix CreateLinkedFilesFix(RenameProjectDataModel model) => new RiderLinkedFilesFix(model);

    public override void OnStart(RenameProjectDataModel model)
    {
      // The flag stays set until OnFinish clears it.
      model.Solution.GetProtocolSolution().GetProjectModelTasks().IsActiveProjectRename.Set(true);
    }

    public override void OnFinish(RenameProjectDataModel model)
    {
      model.Solution.GetProtocolSolution().GetProjectModelTasks().IsActiveProjectRename.Set(false);
    }

    public override void OnSuccessfulFinish(RenameProjectDataModel model, IProgressIndicator pi)
    {
      var solution = model.Solution.GetProtocolSolution();
      // The event carries the id of the renamed project's new mark, so NewProject must already
      // have a mark or NotNull fails.
      var projectId =
        model.Solution.GetComponent<ProjectModelViewHost>()
          .GetIdByItem(model.NewProject.GetProjectMark().NotNull("model.NewProject.GetProjectMark()"));
      var rdRenameProjectEvent = new RdRenameProjectEvent(model.OldProjectFile.FileAccessPath,
        model.NewProjectFile.FileAccessPath, projectId);
      solution.GetProjectModelTasks().ProjectElementRenamed(rdRenameProjectEvent);
    }
  }
}
