// Stand-in for the vendor platform's PlatformUtil: what the running process can tell about its
// operating system.
using System;

namespace JetBrains.HabitatDetector
{
  public static class PlatformUtil
  {
    public static JetPlatform RuntimePlatform =>
      OperatingSystem.IsWindows() ? JetPlatform.Windows :
      OperatingSystem.IsLinux() ? JetPlatform.Linux :
      OperatingSystem.IsMacOS() ? JetPlatform.MacOsX :
      OperatingSystem.IsFreeBSD() ? JetPlatform.FreeBsd : JetPlatform.Unknown;

    public static bool IsRunningUnderWindows => RuntimePlatform == JetPlatform.Windows;

    public static JetClrImplementation RuntimeClrImplementation =>
      Type.GetType("Mono.Runtime") != null ? JetClrImplementation.Mono :
      System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription.StartsWith(".NET Framework") ? JetClrImplementation.NetFramework : JetClrImplementation.CoreClr;

    public static bool IsRunningOnCore => RuntimeClrImplementation == JetClrImplementation.CoreClr;
  }
}
