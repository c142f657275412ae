// Stand-in for the vendor platform's NuGetRestoreOperationRequest: a restore that an operation asks
// for, how it notifies, which projects, and why.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public sealed record NuGetRestoreOperationRequest(NuGetNotificationMode Mode, NuGetRestoreStrategy Strategy, object Projects, string Reason);
}
