/*
 * Resolves the IIS Express root folder, its executable and the ASP.NET Core module file from the
 * settings store. The store is checked first for the requested bitness, and the code falls back to
 * auto-detection only when that setting is empty. For IisExpressKind.Any, the 32-bit entry wins
 * and the 64-bit entry is read only when the 32-bit one is empty. The binary path is built on top
 * of the root lookup, and overloads without an out parameter discard the error message. When
 * nothing is found, FileSystemPath.Empty is returned instead of null.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Rider.Backend.Features.Web.WebServerPathFinders;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Web.Options
{
  public static class IisExpressSettingsEx
  {
    [NotNull] private static readonly ILogger ourLogger = Logger.GetLogger<IisExpressSettings>();

    [NotNull]
    public static FileSystemPath GetIisExpressRootPath([NotNull] this IContextBoundSettingsStore settingsStore,
      IisExpressKind kind, [CanBeNull] out string iisErrorMessage)
    {
      var settings = settingsStore.GetKey<IisExpressSettings>();
      string path = null;
      // An IisExpressKind value other than the three cases leaves path null, so it goes straight
      // to auto-detection.
      switch (kind)
      {
        case IisExpressKind.Only32Bit:
          path = settings.IisExpress32BitPath;
          break;
        case IisExpressKind.Only64Bit:
          path = settings.IisExpress64BitPath;
          break;
        case IisExpressKind.Any:
          path = settings.IisExpress32BitPath;
          if (string.IsNullOrEmpty(path))
            path = settings.IisExpress64BitPath;
          break;
      }

      // An empty configured string counts as unset and falls through to auto-detection, like the
      // module lookup below.
      if (!string.IsNullOrEmpty(path))
      {
        // A configured path produces no error message. Only the auto-detection branch can set one.
        iisErrorMessage = null;
        return FileSystemPath.TryParse(path);
      }

      ourLogger.Verbose("Cannot find {0} IIS Express path in settings; trying to auto-detect", kind);
      // The finder's result is reduced to its parent folder, so both branches return a root
      // folder. The null-conditional turns a failed detection into null, and the next line maps
      // that to Empty.
      var result = IisExpressPathFinder.TryGetIisExpressPath(kind, out iisErrorMessage)?.Parent.ToNativeFileSystemPath();
      return result ?? FileSystemPath.Empty;
    }

    [NotNull]
    public static FileSystemPath GetIisExpressRootPath([NotNull] this IContextBoundSettingsStore settingsStore,
      IisExpressKind kind)
    {
      return settingsStore.GetIisExpressRootPath(kind, out _);
    }

    [NotNull]
    public static FileSystemPath GetIisExpressBinaryPath([NotNull] this IContextBoundSettingsStore settingsStore,
      IisExpressKind kind, [CanBeNull] out string iisErrorMessage)
    {
      var rootPath = settingsStore.GetIisExpressRootPath(kind, out iisErrorMessage);
      // An empty root is returned unchanged, so a missing install does not become the bare
      // relative name iisexpress.exe.
      return !rootPath.IsEmpty ? rootPath / "iisexpress.exe" : rootPath;
    }

    [NotNull]
    public static FileSystemPath GetIisExpressBinaryPath([NotNull] this IContextBoundSettingsStore settingsStore,
      IisExpressKind kind)
    {
      return settingsStore.GetIisExpressBinaryPath(kind, out _);
    }

    [NotNull]
    public static FileSystemPath GetAspNetCoreModulePath([NotNull] this IContextBoundSettingsStore settingsStore,
      AspNetCoreModulePathFinder pathFinder, IisExpressKind kind,
      AspNetCoreModulePathFinder.AspNetCoreModuleVersion moduleVersion)
    {
      var settings = settingsStore.GetKey<IisExpressSettings>();
      string path = null;
      switch (kind)
      {
        case IisExpressKind.Only32Bit:
          path = settings.AspNetCoreModule32BitPath;
          break;
        case IisExpressKind.Only64Bit:
          path = settings.AspNetCoreModule64BitPath;
          break;
        case IisExpressKind.Any:
          path = settings.AspNetCoreModule32BitPath;
          if (string.IsNullOrEmpty(path))
            path = settings.AspNetCoreModule64BitPath;
          break;
      }

      // Unlike the root lookup, this path reports no error message, whether it comes from settings
      // or from detection.
      if (!string.IsNullOrEmpty(path))
        return FileSystemPath.TryParse(path);

      ourLogger.Verbose("Cannot find {0} ASP.NET Core module path in settings; trying to auto-detect", kind);
      // The first module the finder yields wins, so its ordering decides which installed version
      // is used. If it yields none, the result is Empty.
      return pathFinder.FindExistingModules(kind, moduleVersion).FirstOrDefault() ?? FileSystemPath.Empty;
    }
  }
}
