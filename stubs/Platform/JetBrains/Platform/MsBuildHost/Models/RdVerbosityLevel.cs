// Stand-in for the vendor platform's RdVerbosityLevel: how much of a build's log the build host writes.
namespace JetBrains.Platform.MsBuildHost.Models
{
  public enum RdVerbosityLevel
  {
    Quiet,
    Minimal,
    Normal,
    Detailed,
    Diagnostic
  }
}
