// Stand-in for the vendor platform's TargetFrameworkUIPresentationSections: the parts of a target
// framework's name as the IDE shows it (".NET", "8.0", its profile, "windows", "7.0").
namespace JetBrains.Util.Dotnet.TargetFrameworkIds
{
  public sealed record TargetFrameworkUIPresentationSections(string Name, string FrameworkVersion, string Profile, string PlatformName, string PlatformVersion);
}
