// Stand-in for the vendor platform's NuGetNotificationLevel: how important a NuGet notification is.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetNotificationLevel
  {
    Informational,
    HighWarning,
    MediumWarning,
    LowWarning
  }
}
