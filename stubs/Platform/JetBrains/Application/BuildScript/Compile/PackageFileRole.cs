// Stand-in for the vendor build system's PackageFileRole: what a packaged file is for.
namespace JetBrains.Application.BuildScript.Compile
{
  public enum PackageFileRole
  {
    Generic,
    Other,
    /// <summary>A native executable file that is signed in its own way.</summary>
    NativePeFileWithSpecialSigningNeeds
  }
}
