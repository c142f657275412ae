/*
 * Answers the install-SDK model's runtime-id request with a .NET runtime identifier built from the
 * running OS. The constructor registers a handler on GetRuntimeId that runs on the default
 * scheduler. That handler ignores its argument and joins the platform name, an optional libc name
 * and the architecture name, using the GetRuntimeIdName overloads, with dashes between them.
 */
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Collections.Viewable;
using JetBrains.HabitatDetector;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Install.Sdk
{
  [ShellComponent]
  [ZoneMarker(typeof(IRiderModelZone))]
  public class RiderInstallSdkHost
  {
    public RiderInstallSdkHost(InstallSdkModel installSdkModel)
    {
      // The request argument is discarded, and each call recomputes the identifier.
      installSdkModel.GetRuntimeId.Set(_ => GetRuntimeId(), null, DefaultScheduler.Instance);
    }
    
    [NotNull]
    private static string GetRuntimeId()
    {
      var jetRuntimeId = JetRuntimeId.OSRuntimeId;
      var builder = new StringBuilder();
      builder.Append(GetRuntimeIdName(jetRuntimeId.Platform));
      // A libc segment is added only for a non-glibc C library. Glibc Linux on x64 gives
      // "linux-x64", musl gives "linux-musl-x64" and macOS on Arm64 gives "osx-arm64".
      if (jetRuntimeId.LinuxLibC is {} someLibC &&
        someLibC != JetLinuxLibC.Glibc)
        builder.Append('-').Append(GetRuntimeIdName(someLibC));
      builder.Append('-').Append(GetRuntimeIdName(jetRuntimeId.Architecture));
      return builder.ToString();
    }

    [NotNull]
    public static string GetRuntimeIdName(JetPlatform platform)
    {
      switch (platform)
      {
        // JetPlatform.Unix is reported as "linux" in the identifier.
        case JetPlatform.Unix:
          return "linux";
        case JetPlatform.MacOsX:
          return "osx";
        case JetPlatform.Windows:
          return "win";
        case JetPlatform.FreeBsd:
          return "freebsd";
        default:
          // Unlisted values throw rather than yield a partial identifier, and the other two
          // overloads do the same.
          throw new System.ArgumentOutOfRangeException(nameof(platform), platform, null);
      }
    }
    
    [NotNull]
    public static string GetRuntimeIdName(JetArchitecture architecture)
    {
      switch (architecture)
      {
        case JetArchitecture.X86:
          return "x86";
        case JetArchitecture.X64:
          return "x64";
        case JetArchitecture.Arm:
          return "arm";
        case JetArchitecture.Arm64:
          return "arm64";
        case JetArchitecture.S390x:
          return "s390x";
        case JetArchitecture.LoongArch64:
          return "loongarch64";
        case JetArchitecture.Ppc64le:
          return "ppc64le";
        default:
          throw new System.ArgumentOutOfRangeException(nameof(architecture), architecture, null);
      }
    }
    
    [NotNull]
    public static string GetRuntimeIdName(JetLinuxLibC linuxLibC)
    {
      switch (linuxLibC)
      {
        case JetLinuxLibC.Glibc:
          // Glibc maps to an empty string. GetRuntimeId skips glibc before calling this, so no
          // empty segment or stray dash appears.
          return string.Empty;
        case JetLinuxLibC.Musl:
          return "musl";
        case JetLinuxLibC.Bionic:
          return "bionic";
        default:
          throw new System.ArgumentOutOfRangeException(nameof(linuxLibC), linuxLibC, null);
      }
    }
  }
}
