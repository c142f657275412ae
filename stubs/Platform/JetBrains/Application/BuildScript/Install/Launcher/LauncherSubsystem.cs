// Stand-in for the vendor build system's LauncherSubsystem: whether a native launcher is a console
// or a windowed program.
namespace JetBrains.Application.BuildScript.Install.Launcher
{
  public enum LauncherSubsystem
  {
    Console,
    Windows
  }
}
