// Stand-in for the vendor platform's AddNewItemHelper: adds a new file to a folder of a project (in
// a transaction of its own, committed at once).
using System;
using System.IO;
using System.Linq;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Util
{
  public static class AddNewItemHelper
  {
    /// <summary>Writes the file into the folder and gives the project's item of it; throws where the
    /// file exists already or the project does not take it.</summary>
    public static IProjectFile AddFileOrThrow(ProjectFolderWithLocation folder, string fileNameNoExtension, string text, FileCreationParameters parameters, IFileCreationContext context)
    {
      var location = folder.Location.Combine(fileNameNoExtension + parameters.Extension);
      if (location.ExistsFile)
        throw new InvalidOperationException($"The file {location} exists already");
      File.WriteAllText(location.FullPath, text);
      var project = folder.Folder?.GetProject();
      if (project != null)
        using (var cookie = folder.Solution.CreateTransactionCookie(DefaultAction.Commit, "Add new item"))
          cookie.AddFile(project, location);
      return project?.FindProjectItemsByLocation(location).OfType<IProjectFile>().FirstOrDefault()
             ?? throw new InvalidOperationException($"No project takes the file {location}");
    }
  }
}
