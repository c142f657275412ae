/*
 * Lists the outcomes a dotCover dialog can report to its caller.
 */
namespace JetBrains.dotCover.ViewModels.Interface.Dialogs
{
  public enum DotCoverDialogResult
  {
    Unknown,
    Accepted,
    Canceled,
  }
}
