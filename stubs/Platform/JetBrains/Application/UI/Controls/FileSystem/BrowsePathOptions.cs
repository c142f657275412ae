// Stand-in for the vendor platform's BrowsePathOptions: whether the IDE's dialog of files picks a
// file or a folder.
namespace JetBrains.Application.UI.Controls.FileSystem
{
  public enum BrowsePathOptions
  {
    File,
    Directory
  }
}
