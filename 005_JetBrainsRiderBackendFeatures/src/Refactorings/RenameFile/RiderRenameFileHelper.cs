/*
 * Adapts the rename-file refactoring to the Rider frontend. Checks for external types and
 * custom-language refactorings are sent as blocking protocol calls to the frontend interaction
 * model. Custom tools rerun synchronously, and renames are reported back as project model events.
 * Project model commands produced by the refactoring are applied here, where only rename commands
 * are expected.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Specific.Rename;
using JetBrains.Rd.Tasks;

namespace JetBrains.Rider.Backend.Features.Refactorings.RenameFile
{
  [SolutionComponent]
  public class RiderRenameFileHelper : RenameFileHelper
  {
    /// <summary>
    /// Both timeouts are int.MaxValue milliseconds, about 24.8 days, so the synchronous frontend
    /// calls below effectively wait without limit.
    /// </summary>
    private readonly RpcTimeouts myTimeouts = new RpcTimeouts(TimeSpan.FromMilliseconds(int.MaxValue), TimeSpan.FromMilliseconds(int.MaxValue));
    private readonly FrontendRefactoringInteractionModel myInteractionModel;

    public RiderRenameFileHelper(ISolution solution)
    {
      myInteractionModel = solution.GetProtocolSolution().GetFrontendRefactoringInteractionModel();
    }

    public override bool CanRenameFile(IProjectItem projectItem) => projectItem is IProjectFolder || projectItem is IProjectFile;

    public override void ExecuteSingleFileCustomTools(ISolution solution, IProjectFile projectFile) =>
      solution.GetComponent<SingleFileCustomToolManager>().ExecuteSync(projectFile, false);

    public override void SendProjectElementRenamedEvent(ISolution solution, IProjectFile projectFile)
    {
      var fileId = solution.GetComponent<ProjectModelViewHost>().GetIdByItem(projectFile);
      var protocolSolution = solution.GetProtocolSolution();
      protocolSolution.GetProjectModelTasks().ProjectElementRenamed(new RdRenameProjectElementEvent(fileId));
    }

    /// <summary>
    /// Starts from the root file that this one depends upon and collects it together with every
    /// transitively dependent file, so the whole dependency group is returned.
    /// </summary>
    public override IReadOnlyCollection<IProjectFile> GetAllFilesToRename(IProjectFile projectFile) => projectFile.GetRootDependsUponFile().GetThisAndDependentFilesTransitive();
    public override bool HasExternalTypeToRenameInFile(string fullPath) => myInteractionModel.HasTypeToRenameInFile.Sync(fullPath, myTimeouts);

    public override RefactoringResult ExecuteCustomLanguageRefactoring(RenameFileRefactoringData renameFileRefactoringData)
    {
      return myInteractionModel.ExecuteCustomLanguageRefactoring.Sync(renameFileRefactoringData, myTimeouts);
    }

    public override void HandleProjectModelCommands(ISolution solution,
      List<RdProjectModelCommand> projectModelCommands, IProgressIndicator progressIndicator)
    {
      // Progress is sized by the command count, and each rename gets its own sub-progress. Command
      // types other than the three listed are skipped without notice.
      progressIndicator.Start(projectModelCommands.Count);

      foreach (var command in projectModelCommands)
      {
        switch (command)
        {
          case RdAddItemsCommand _:
          case RdExcludeItemsCommand _:
            // An add or exclude command ends the loop with an exception, so any renames not yet
            // handled are left undone.
            throw new Exception($"Should not receive {command.GetType()} here");

          case RdRenameItemsCommand renameItemsCommand:
            ProjectModelTaskHandlerHelper.HandleRenameCommand(solution, renameItemsCommand, progressIndicator.CreateSubProgress(), false);
            break;
        }
      }
    }

    public override bool RenameDependantFiles() => false;
  }
}
