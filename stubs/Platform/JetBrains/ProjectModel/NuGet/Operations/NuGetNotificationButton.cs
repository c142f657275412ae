<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetNotificationButton: the buttons a notification of a
// package operation offers.
=======
// Stand-in for the vendor platform's NuGetNotificationButton: a button of a NuGet notification.
>>>>>>> task-005d
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetNotificationButton
  {
<<<<<<< HEAD
    ShowLog,
    Retry,
    Cancel
=======
    Yes,
    No,
    Cancel,
    Close
>>>>>>> task-005d
  }
}
