// Stand-in for the vendor platform's NuGetNotificationButton: the buttons a notification of a
// package operation offers.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetNotificationButton
  {
    ShowLog,
    Retry,
    Cancel,
    Yes,
    No,
    Close
  }
}
