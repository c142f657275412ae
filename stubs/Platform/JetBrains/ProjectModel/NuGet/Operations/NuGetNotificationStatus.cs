// Stand-in for the vendor platform's NuGetNotificationStatus: whether a NuGet notification was handled.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetNotificationStatus
  {
    HasNotBeenHandled,
    HasBeenHandled,
    CannotBeHandled
  }
}
