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
    Unix
  }
}
