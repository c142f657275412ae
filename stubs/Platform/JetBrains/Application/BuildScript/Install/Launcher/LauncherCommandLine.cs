// Stand-in for the vendor build system's LauncherCommandLine: the names of the arguments a native
// launcher reads.
namespace JetBrains.Application.BuildScript.Install.Launcher
{
  public static class LauncherCommandLine
  {
    public enum Name
    {
      NetClrVersionForLaunchingApp,
      NetClrVersionForCoreside,
      UseSsevxModeForCoreside,
      AppDomainBindingRedirects,
      DotNetCoreVersion,
      StartBackgroundThread,
      TransferArgsToManagedMain,
      BindingRedirects,
      FrameworkVersion,
      PlatformArch,
      AppHostLauncherTypeNoCopy,
      RedirectsArg,
      MinDotNetFrameworkVersion,
      MinCommandLineEncoding,
      ReadAssemblyTable,
      AppDomain_BindingRedirects
    }
  }
}
