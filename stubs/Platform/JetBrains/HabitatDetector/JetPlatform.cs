// Stand-in for the vendor platform's JetPlatform: the operating system a process runs on.
namespace JetBrains.HabitatDetector
{
  public enum JetPlatform
  {
    Unknown,
    Windows,
    MacOsX,
    Linux
  }
}
