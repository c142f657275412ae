// Stand-in for the vendor platform's processor platforms of an application project (its Platform property).
namespace JetBrains.ProjectModel
{
  public enum ApplicationPlatformKind
  {
    AnyCPU,
    x86,
    x64,
    ARM,
    ARM64
  }
}
