/*
 * Locates iisexpress.exe in the default Program Files folders. The candidate paths are computed
 * once and are empty outside Windows. TryGetIisExpressPath checks the 32-bit path, the 64-bit
 * path, or either one, depending on the requested kind. It returns the path only if the file
 * exists, and otherwise returns null with a localized reason.
 */
#nullable disable

using System;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Web.WebServerPathFinders
{
  public static class IisExpressPathFinder
  {
    public const string IisExpressDownloadUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=48264";
    
    /// <summary>
    /// These fields are computed once, when the type initializes; on other systems they hold an
    /// empty path, so every lookup fails and returns the not-supported message.
    /// </summary>
    public static readonly VirtualFileSystemPath Default32BitPath = 
      PlatformUtil.IsRunningUnderWindows ? 
        FileSystemPathEx.Combine(Environment.SpecialFolder.ProgramFilesX86, "IIS Express")
          .Combine("iisexpress.exe").ToVirtualFileSystemPath() : VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext);

    public static readonly VirtualFileSystemPath Default64BitPath = 
      PlatformUtil.IsRunningUnderWindows ? 
        FileSystemPathEx.Combine(Environment.SpecialFolder.ProgramFiles, "IIS Express")
          .Combine("iisexpress.exe").ToVirtualFileSystemPath() : VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext);

    /// <summary>
    /// Both convenience overloads delegate to the full overload; one defaults to Any, the other
    /// discards the message.
    /// </summary>
    [CanBeNull]
    public static VirtualFileSystemPath TryGetIisExpressPath(out string errorMessage) => 
      TryGetIisExpressPath(IisExpressKind.Any, out errorMessage);

    [CanBeNull]
    public static VirtualFileSystemPath TryGetIisExpressPath(IisExpressKind kind) => 
      TryGetIisExpressPath(kind, out _);

    [CanBeNull]
    public static VirtualFileSystemPath TryGetIisExpressPath(IisExpressKind kind, out string errorMessage) {
      var path32 = Default32BitPath;
      var path64 = Default64BitPath;

      VirtualFileSystemPath pathToCheck;
      switch (kind) {
        case IisExpressKind.Only32Bit:
          pathToCheck = path32; break;
        case IisExpressKind.Only64Bit:
          pathToCheck = path64; break;
        case IisExpressKind.Any:
          // Any prefers the 32-bit install, so when both exist, the x86 path is returned.
          pathToCheck = path32.ExistsFile ? path32 : (path64.ExistsFile ? path64 : VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext)); break;
        default:
          // Reached only for a value outside the enum's named members, for example an integer cast
          // to IisExpressKind.
          errorMessage = Strings.Unknown___Text.Format("IisExpressKind".NON_LOCALIZABLE(), kind.ToString().NON_LOCALIZABLE()); return null;
      }

      // For Only32Bit and Only64Bit, the existence check happens here rather than in the switch.
      if (pathToCheck.ExistsFile) {
        errorMessage = string.Empty.NON_LOCALIZABLE();
        return pathToCheck;
      }

      // On Windows the message points to the download page; elsewhere it says IIS Express is not
      // supported.
      errorMessage = PlatformUtil.IsRunningUnderWindows
        ? Strings.IISExpressNotFoundToGetItPleaseVisit_Text.Format(IisExpressDownloadUrl.NON_LOCALIZABLE())
        : Strings.IISExpressIsNotSupportedOnCurrentOperating_Text;
      return null;
    }
  }
}
