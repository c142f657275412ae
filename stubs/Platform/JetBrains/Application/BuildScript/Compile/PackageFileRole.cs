// Stand-in for the vendor build system's PackageFileRole: what a packaged file is for.
namespace JetBrains.Application.BuildScript.Compile
{
  public enum PackageFileRole
  {
    Generic
  }
}
