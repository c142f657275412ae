// Stand-in for the vendor platform's LinkedFilesFix: the files that a renamed project links from
// outside its folder, added again to the project under its new name.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.RenameProject.Impl
{
  public class LinkedFilesFix : RenameProjectTransaction.IProjectModelFix
  {
    public LinkedFilesFix(RenameProjectDataModel model)
    {
      LinkedFiles = model.Project.GetAllProjectFiles(file => !file.Location.StartsWith(model.Project.Location)).ToList();
    }

    protected IReadOnlyList<IProjectFile> LinkedFiles { get; }

    protected virtual void AddProjectFile(IProjectModelTransactionCookie cookie, IProjectFolder parent, IProjectItem matchingFile,
      IProjectFile originalFile) =>
      cookie.AddFile(parent.GetProject(), matchingFile.Location);
  }
}
