<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetNotificationMode: whether an operation's outcome is told
// in full or only as an automatic operation's is.
=======
// Stand-in for the vendor platform's NuGetNotificationMode: how the notifications of an operation are shown.
>>>>>>> task-005d
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetNotificationMode
  {
<<<<<<< HEAD
    Full,
    Automatic
=======
    Always,
    Data,
    Text,
    Console
>>>>>>> task-005d
  }
}
