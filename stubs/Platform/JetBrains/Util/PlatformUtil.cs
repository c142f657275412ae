// Stand-in for the vendor platform's PlatformUtil: which operating system the process runs on.
using System;

namespace JetBrains.Util
{
  public static class PlatformUtil
  {
    public enum Platform
    {
      Windows,
      OSX,
      Unix
    }

    public static Platform RuntimePlatform =>
      OperatingSystem.IsWindows() ? Platform.Windows : OperatingSystem.IsMacOS() ? Platform.OSX : Platform.Unix;

    public static bool IsRunningUnderWindows => RuntimePlatform == Platform.Windows;
  }
}
