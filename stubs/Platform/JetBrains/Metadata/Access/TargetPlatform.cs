// Stand-in for the vendor platform's TargetPlatform: the platform an assembly is built for and the one its process prefers.
namespace JetBrains.Metadata.Access
{
  public enum TargetPlatform
  {
    Managed_AnyCpu_PrefAnyCpu,
    Managed_X86_PrefAnyCpu,
    Managed_X86_PrefX86,
    /// <summary>Another platform (x64, ARM): the process runs on it.</summary>
    Other
  }
}
