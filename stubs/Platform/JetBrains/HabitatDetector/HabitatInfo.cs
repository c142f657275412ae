// Stand-in for the vendor platform's HabitatInfo: what a system runs, told by its platform and
// processor.
namespace JetBrains.HabitatDetector
{
  public static class HabitatInfo
  {
    /// <summary>
    /// The architectures whose programs the system runs, its own first: Windows on x64 runs x86 too,
    /// on Arm64 x64 and x86; macOS on Arm64 runs x64 where asked (or by default); Linux its own only.
    /// </summary>
    public static JetArchitecture[] GetAllOrderedArchitecturesForOS(JetPlatform platform, JetArchitecture architecture, bool? includeX64OnArm64 = null) =>
      (platform, architecture) switch
      {
        (JetPlatform.Windows, JetArchitecture.X64) => new[] { JetArchitecture.X64, JetArchitecture.X86 },
        (JetPlatform.Windows, JetArchitecture.Arm64) => new[] { JetArchitecture.Arm64, JetArchitecture.X64, JetArchitecture.X86 },
        (JetPlatform.MacOsX, JetArchitecture.Arm64) when includeX64OnArm64 ?? true => new[] { JetArchitecture.Arm64, JetArchitecture.X64 },
        _ => new[] { architecture }
      };
  }
}
