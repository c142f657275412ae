// Stand-in for the vendor platform's NuGetSmartConfig: the effective NuGet configuration, whose
// valid part is used.
namespace JetBrains.ProjectModel.NuGet.Configs
{
  public sealed class NuGetSmartConfig
  {
    public NuGetSmartConfig(INuGetConfig valid) { Valid = valid; }

    public INuGetConfig Valid { get; }
  }
}
