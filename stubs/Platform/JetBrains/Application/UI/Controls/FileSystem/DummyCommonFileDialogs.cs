// Stand-in for the vendor platform's DummyCommonFileDialogs: the file dialogs of a shell with no
// UI; each answers as a dialog the user cancels (null, or nothing chosen).
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application.UI.Controls.FileSystem
{
  [ShellComponent]
  public class DummyCommonFileDialogs : ICommonFileDialogs
  {
    public FileSystemPath BrowseForFolder(string title = null, FileSystemPath initialFolder = null, IWindowOwner owner = null) => null;
    public IEnumerable<string> BrowseForFoldersWithMultiselect(string title = null, FileSystemPath initialFolder = null, IWindowOwner owner = null) => new string[0];
    public FileSystemPath BrowseForOpenFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialDirectory) => null;
    public FileSystemPath BrowseForFolderOrFile(string windowtitle, FileSystemPath initialFolder) => null;
    public ICollection<FileSystemPath> BrowseForOpenMultipleFiles(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialDirectory) => new FileSystemPath[0];
    public FileSystemPath BrowseForSaveFile(string windowtitle, ChooseFileType[] filetypes, FileSystemPath initialDirectory, string fileName) => null;
  }
}
