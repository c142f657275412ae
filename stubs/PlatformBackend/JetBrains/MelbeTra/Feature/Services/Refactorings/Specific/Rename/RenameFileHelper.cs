// Stand-in for the vendor platform's RenameFileHelper: what a product does for the rename of a file
// (which items it renames, the files renamed with one, what the IDE's languages rename themselves
// and the IDE's project model commands that the rename brings).
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Refactorings;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Specific.Rename
{
  public abstract class RenameFileHelper
  {
    public abstract bool CanRenameFile(IProjectItem projectItem);
    public abstract void ExecuteSingleFileCustomTools(ISolution solution, IProjectFile projectFile);
    public abstract void SendProjectElementRenamedEvent(ISolution solution, IProjectFile projectFile);
    public abstract IReadOnlyCollection<IProjectFile> GetAllFilesToRename(IProjectFile projectFile);
    public abstract bool HasExternalTypeToRenameInFile(string fullPath);
    public abstract RefactoringResult ExecuteCustomLanguageRefactoring(RenameFileRefactoringData renameFileRefactoringData);
    public abstract void HandleProjectModelCommands(ISolution solution, List<RdProjectModelCommand> projectModelCommands, IProgressIndicator progressIndicator);
    public abstract bool RenameDependantFiles();
  }
}
