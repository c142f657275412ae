// Stand-in for the vendor platform's ICommonFileDialogs: the IDE's dialogs that choose files and
// folders (each answers null when the user cancels).
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application.UI.Controls.FileSystem
{
  public interface ICommonFileDialogs
  {
    FileSystemPath BrowseForFolder(string title = null, FileSystemPath initialFolder = null, IWindowOwner owner = null);
    IEnumerable<string> BrowseForFoldersWithMultiselect(string title = null, FileSystemPath initialFolder = null, IWindowOwner owner = null);
    FileSystemPath BrowseForOpenFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialDirectory);
    FileSystemPath BrowseForFolderOrFile(string windowtitle, FileSystemPath initialFolder);
    ICollection<FileSystemPath> BrowseForOpenMultipleFiles(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialDirectory);
    FileSystemPath BrowseForSaveFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialDirectory, string fileName);
  }
}
