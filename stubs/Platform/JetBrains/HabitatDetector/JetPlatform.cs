// Stand-in for the vendor platform's JetPlatform: the operating system family a process runs on.
namespace JetBrains.HabitatDetector
{
  public enum JetPlatform
  {
    Unknown,
    Windows,
    Linux,
    MacOsX,
    FreeBsd,
    /// <summary>The older name of Linux.</summary>
    Unix = Linux
  }
}
