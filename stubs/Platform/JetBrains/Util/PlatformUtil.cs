// Stand-in for the vendor platform's PlatformUtil: what the current process runs on.
using System;
using JetBrains.HabitatDetector;

namespace JetBrains.Util
{
  public static class PlatformUtil
  {
    public static bool IsRunningUnderWindows => OperatingSystem.IsWindows();

    public static JetPlatform RuntimePlatform =>
      OperatingSystem.IsWindows() ? JetPlatform.Windows :
      OperatingSystem.IsMacOS() ? JetPlatform.MacOsX :
      OperatingSystem.IsLinux() ? JetPlatform.Linux :
      OperatingSystem.IsFreeBSD() ? JetPlatform.FreeBsd : JetPlatform.Unknown;

    public static JetClrImplementation RuntimeClrImplementation =>
      Type.GetType("Mono.Runtime") != null ? JetClrImplementation.Mono :
      System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription.StartsWith(".NET Framework") ? JetClrImplementation.NetFramework : JetClrImplementation.CoreClr;

    public static bool IsRunningOnCore => RuntimeClrImplementation == JetClrImplementation.CoreClr;

    /// <summary>This process's file system, through whose write handler the platform writes.</summary>
    public static FileSystemInteraction FileSystemInteraction() => JetBrains.Util.FileSystemInteraction.Instance;

    /// <summary>The older names of the platforms that RuntimePlatform is compared with.</summary>
    public static class Platform
    {
      public const JetPlatform Windows = JetPlatform.Windows;
      public const JetPlatform OSX = JetPlatform.MacOsX;
      public const JetPlatform Unix = JetPlatform.Linux;
    }
  }
}
