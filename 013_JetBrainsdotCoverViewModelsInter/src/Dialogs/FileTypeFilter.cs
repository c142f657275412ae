/*
 * Names the file categories a file dialog can offer as filters.
 */
namespace JetBrains.dotCover.ViewModels.Interface.Dialogs
{
  public enum FileTypeFilter
  {
    AllFiles,
    ExecutableFiles,
    DotCoverFiles,
  }
}
