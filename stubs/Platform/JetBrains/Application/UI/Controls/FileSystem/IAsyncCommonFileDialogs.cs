// Stand-in for the vendor platform's IAsyncCommonFileDialogs: the file dialogs, answered as tasks.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Util;

namespace JetBrains.Application.UI.Controls.FileSystem
{
  public interface IAsyncCommonFileDialogs
  {
    Task<FileSystemPath> BrowseForFolder(string windowtitle, FileSystemPath initialFolder);
    Task<FileSystemPath> BrowseForOpenFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialFolder, string fileName);
    Task<ICollection<FileSystemPath>> BrowseForOpenMultipleFiles(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialFolder);
    Task<FileSystemPath> BrowseForSaveFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialFolder, string fileName);
  }
}
