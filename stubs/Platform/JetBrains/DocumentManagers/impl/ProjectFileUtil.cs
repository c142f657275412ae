// Stand-in for the vendor platform's ProjectFileUtil: the folder of a project at a location (made
// on disk when missing), and the text of a project file with the encoding it was read in.
using System.IO;
using System.Text;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.Util;

namespace JetBrains.DocumentManagers.impl
{
  public static class ProjectFileUtil
  {
    public static IProjectFolder GetOrCreateProjectFolder(IProject project, VirtualFileSystemPath location, IProjectModelTransactionCookie cookie, string title)
    {
      if (Equals(location, project.Location)) return project;
      Directory.CreateDirectory(location.FileAccessPath);
      return new ProjectFolderImpl(project, location);
    }

    /// <summary>The folder of the folder's project at the location, made on disk when missing.</summary>
    public static IProjectFolder GetOrCreateProjectFolder(this IProjectFolder folder, VirtualFileSystemPath location) =>
      Equals(location, folder.Location) ? folder : GetOrCreateProjectFolder(folder.GetProject(), location, null, null);

    public static string ReadTextFromFile(IProjectFile file, out Encoding encoding)
    {
      using var reader = new StreamReader(file.Location.FileAccessPath, detectEncodingFromByteOrderMarks: true);
      var text = reader.ReadToEnd();
      encoding = reader.CurrentEncoding;
      return text;
    }
  }
}
