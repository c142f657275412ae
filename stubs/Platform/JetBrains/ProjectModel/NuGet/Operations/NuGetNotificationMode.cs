// Stand-in for the vendor platform's NuGetNotificationMode: how the outcome of an operation is
// told (in full, as an automatic operation's, or as data, text or console output).
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetNotificationMode
  {
    Full,
    Automatic,
    Always,
    Data,
    Text,
    Console,
    Silent
  }
}
