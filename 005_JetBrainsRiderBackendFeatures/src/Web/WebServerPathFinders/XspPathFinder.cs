/*
 * Finds xsp4.exe under the given Mono runtime's lib/mono/4.5 folder and returns it with an empty
 * error. If the file is missing, it returns null with a platform-specific message on Linux and
 * macOS, and it throws on Windows or on any other platform.
 */
#nullable disable
using System;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Platform;
using JetBrains.HabitatDetector;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Web.WebServerPathFinders
{
  public static class XspPathFinder
  {
    [CanBeNull]
    public static VirtualFileSystemPath TryGetXspPath(MonoRuntime monoRuntime, out string errorMessage)
    {
      // A null runtime means none is selected, and the message asks the user to select one.
      if (monoRuntime == null)
      {
        errorMessage = Strings.ActiveRuntimeIsnTSelectedPleaseSelect_Text;
        return null;
      }

      // Example: a root of /usr gives /usr/lib/mono/4.5/xsp4.exe.
      var xspPath = monoRuntime.RootPath / "lib" / "mono" / "4.5" / "xsp4.exe";
      if (xspPath.ExistsFile)
      {
        errorMessage = string.Empty.NON_LOCALIZABLE();
        return xspPath;
      }
      if (PlatformUtil.RuntimePlatform == JetPlatform.Linux)
      {
        errorMessage = Strings.RiderWasUnableToLocateTheXSPServerThat_Linux_Text.Format(xspPath.ToString().NON_LOCALIZABLE());
        return null;
      }
      if (PlatformUtil.RuntimePlatform == JetPlatform.MacOsX)
      {
        errorMessage = Strings.RiderWasUnableToLocateTheXSPServerThat_Macos_Text.Format(xspPath.ToString().NON_LOCALIZABLE());
        return null;
      }
      // Windows and unrecognized platforms throw instead of returning a message, so callers
      // receive an exception there.
      if (PlatformUtil.RuntimePlatform == JetPlatform.Windows)
        throw new PlatformNotSupportedException($"XSP server not supported for platform {PlatformUtil.RuntimePlatform}");
      throw new InvalidOperationException($"Unwnown platfrom {PlatformUtil.RuntimePlatform}");
    }
  }
}
