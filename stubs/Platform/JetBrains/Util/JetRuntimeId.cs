// Stand-in for the vendor platform's JetRuntimeId: an operating system, its C library flavour and a
// processor architecture, as a .NET runtime identifier names them ("linux-x64").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.HabitatDetector;

namespace JetBrains.Util
{
  public sealed class JetRuntimeId : IEquatable<JetRuntimeId>, IComparable<JetRuntimeId>
  {
    public static readonly JetRuntimeId WindowsX86 = new JetRuntimeId(JetPlatform.Windows, JetArchitecture.X86, "win-x86");
    public static readonly JetRuntimeId WindowsX64 = new JetRuntimeId(JetPlatform.Windows, JetArchitecture.X64, "win-x64");
    public static readonly JetRuntimeId WindowsArm64 = new JetRuntimeId(JetPlatform.Windows, JetArchitecture.Arm64, "win-arm64");
    public static readonly JetRuntimeId LinuxGlibcX64 = new JetRuntimeId(JetPlatform.Linux, JetArchitecture.X64, "linux-x64");
    public static readonly JetRuntimeId LinuxGlibcArm = new JetRuntimeId(JetPlatform.Linux, JetArchitecture.Arm, "linux-arm");
    public static readonly JetRuntimeId LinuxGlibcArm64 = new JetRuntimeId(JetPlatform.Linux, JetArchitecture.Arm64, "linux-arm64");
    public static readonly JetRuntimeId LinuxMuslX64 = new JetRuntimeId(JetPlatform.Linux, JetArchitecture.X64, "linux-musl-x64");
    public static readonly JetRuntimeId LinuxMuslArm = new JetRuntimeId(JetPlatform.Linux, JetArchitecture.Arm, "linux-musl-arm");
    public static readonly JetRuntimeId LinuxMuslArm64 = new JetRuntimeId(JetPlatform.Linux, JetArchitecture.Arm64, "linux-musl-arm64");
    public static readonly JetRuntimeId MacOsX64 = new JetRuntimeId(JetPlatform.MacOsX, JetArchitecture.X64, "osx-x64");
    public static readonly JetRuntimeId MacOsArm64 = new JetRuntimeId(JetPlatform.MacOsX, JetArchitecture.Arm64, "osx-arm64");

    public static readonly IReadOnlyList<JetRuntimeId> AllSupportedRuntimeIds = new[]
    {
      WindowsX86, WindowsX64, WindowsArm64, LinuxGlibcX64, LinuxGlibcArm, LinuxGlibcArm64,
      LinuxMuslX64, LinuxMuslArm, LinuxMuslArm64, MacOsX64, MacOsArm64
    };

    private JetRuntimeId(JetPlatform platform, JetArchitecture architecture, string name)
    {
      Platform = platform;
      Architecture = architecture;
      Name = name;
    }

    /// <summary>The runtime of the system and processor, named as the supported one of them (glibc on Linux).</summary>
    public JetRuntimeId(JetPlatform platform, JetArchitecture architecture)
      : this(platform, architecture, AllSupportedRuntimeIds.First(id => id.Platform == platform && id.Architecture == architecture).Name)
    {
    }

    public JetPlatform Platform { get; }
    public JetArchitecture Architecture { get; }
    public string Name { get; }

    /// <summary>The C library of a Linux runtime (musl where its name says so); none for another system.</summary>
    public JetLinuxLibC? LinuxLibC => Platform != JetPlatform.Linux ? null : Name.Contains("-musl-") ? JetLinuxLibC.Musl : JetLinuxLibC.Glibc;

    /// <summary>The runtime of this machine's operating system and processor.</summary>
    public static JetRuntimeId OSRuntimeId => TryParse(RuntimeInformation.RuntimeIdentifier) ?? Of(RuntimeInformation.OSArchitecture);

    /// <summary>The runtime of this process.</summary>
    public static JetRuntimeId ProcessRuntimeId => Of(RuntimeInformation.ProcessArchitecture);

    public static JetRuntimeId TryParse(string name) =>
      AllSupportedRuntimeIds.FirstOrDefault(id => string.Equals(id.Name, name, StringComparison.OrdinalIgnoreCase));

    private static JetRuntimeId Of(Architecture architecture)
    {
      var platform = OperatingSystem.IsWindows() ? JetPlatform.Windows : OperatingSystem.IsMacOS() ? JetPlatform.MacOsX : JetPlatform.Linux;
      var arch = architecture switch { System.Runtime.InteropServices.Architecture.X86 => JetArchitecture.X86, System.Runtime.InteropServices.Architecture.Arm => JetArchitecture.Arm, System.Runtime.InteropServices.Architecture.Arm64 => JetArchitecture.Arm64, _ => JetArchitecture.X64 };
      return AllSupportedRuntimeIds.First(id => id.Platform == platform && id.Architecture == arch);
    }

    public bool Equals(JetRuntimeId other) => other is not null && Name == other.Name;
    public override bool Equals(object obj) => Equals(obj as JetRuntimeId);
    public override int GetHashCode() => Name.GetHashCode();
    public override string ToString() => Name;

    public int CompareTo(JetRuntimeId other) => string.CompareOrdinal(Name, other?.Name);

    public static bool operator ==(JetRuntimeId a, JetRuntimeId b) => a?.Equals(b) ?? b is null;
    public static bool operator !=(JetRuntimeId a, JetRuntimeId b) => !(a == b);

    public static bool TryParse(string name, out JetRuntimeId runtimeId) => (runtimeId = TryParse(name)) != null;
  }
}
