// Stand-in for the vendor platform's NuGetNotificationMode: whether an operation's outcome is told
// in full or only as an automatic operation's is.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetNotificationMode
  {
    Full,
    Automatic
  }
}
