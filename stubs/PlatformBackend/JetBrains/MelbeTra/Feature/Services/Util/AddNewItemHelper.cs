// Stand-in for the vendor platform's AddNewItemHelper: the solution's component that adds a new file
// to a folder of a project: writes its text (UTF-8 with a byte order mark, the form that a setting of
// no byte order mark for new files changes), adds it in a transaction of its own, committed at once,
// and checks that the file holds the text given. A product's helper that derives from it takes its place.
using System;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.DocumentManagers;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentModel.Storage;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Util
{
  [SolutionComponent]
  public class AddNewItemHelper
  {
    public AddNewItemHelper(DocumentToProjectFileMappingStorage documentToProjectFileMappingStorage, IDocumentStorageHelpers documentStorageHelpers)
    {
      DocumentToProjectFileMappingStorage = documentToProjectFileMappingStorage;
      DocumentStorageHelpers = documentStorageHelpers;
    }

    protected DocumentToProjectFileMappingStorage DocumentToProjectFileMappingStorage { get; }
    protected IDocumentStorageHelpers DocumentStorageHelpers { get; }

    /// <summary>Writes the file into the folder through the solution's helper and gives the project's item
    /// of it; throws where the file exists already or the project does not take it.</summary>
    public static IProjectFile AddFileOrThrow(ProjectFolderWithLocation folder, string fileNameNoExtension, string text, FileCreationParameters parameters, IFileCreationContext context)
    {
      var location = folder.Location.Combine(fileNameNoExtension + parameters.Extension);
      if (location.ExistsFile)
        throw new InvalidOperationException($"The file {location} exists already");
      var helper = folder.Solution.GetComponent<AddNewItemHelper>();
      if (folder.Folder == null)
      {
        helper.WriteText(location, text);
        throw new InvalidOperationException($"No project takes the file {location}");
      }
      return helper.CreateNewFile(folder.Folder, location, text, parameters, context)
             ?? throw new InvalidOperationException($"No project takes the file {location}");
    }

    protected virtual IProjectFile CreateNewFile(IProjectFolder folder, VirtualFileSystemPath filePath, string fileText,
      FileCreationParameters parameters = null, IFileCreationContext context = null)
    {
      WriteText(filePath, fileText);
      var project = folder.GetProject();
      if (project == null) return null;
      using (var cookie = folder.GetSolution().CreateTransactionCookie(DefaultAction.Commit, "Add new item"))
        cookie.AddFile(project, filePath);
      var file = project.FindProjectItemsByLocation(filePath).OfType<IProjectFile>().FirstOrDefault();
      if (file != null) EnsureCreateFileText(fileText, file);
      return file;
    }

    protected virtual void WriteText(VirtualFileSystemPath path, string fileText) => SetPathText(path, fileText, new UTF8Encoding(true));

    protected virtual void SetPathText(VirtualFileSystemPath path, string fileText, Encoding overrideEncoding) => path.WriteAllText(fileText, overrideEncoding);

    /// <summary>Throws where the created file does not hold the text given.</summary>
    protected virtual void EnsureCreateFileText(string fileText, IProjectFile file)
    {
      if (File.ReadAllText(file.Location.FileAccessPath) != fileText)
        throw new InvalidOperationException($"The file {file.Location} does not hold the text given");
    }
  }
}
