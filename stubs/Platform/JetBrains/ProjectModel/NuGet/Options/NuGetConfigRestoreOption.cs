// Stand-in for the vendor platform's choice of a NuGet option that NuGet.Config also holds (its
// packageRestore section): the config's value, or on or off whatever it says.
namespace JetBrains.ProjectModel.NuGet.Options
{
  public enum NuGetConfigRestoreOption
  {
    FromNuGetConfig,
    Enabled,
    Disabled
  }
}
