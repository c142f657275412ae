// Stand-in for the vendor build system's LauncherConfig: one kind of launcher to produce (managed,
// or native for a runtime).
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Install.Launcher
{
  public sealed class LauncherConfig
  {
    private LauncherConfig(JetRuntimeId runtimeId, bool console)
    {
      RuntimeId = runtimeId;
      IsConsole = console;
    }

    /// <summary>Null for the managed launcher.</summary>
    public JetRuntimeId RuntimeId { get; }
    public bool IsConsole { get; }

    public static LauncherConfig CreateMsil() => new LauncherConfig(null, false);
    public static LauncherConfig CreateNative(JetRuntimeId runtimeId, bool console = false) => new LauncherConfig(runtimeId, console);
    public static LauncherConfig CreateNative(JetRuntimeId runtimeId, LauncherSubsystem subsystem) => new LauncherConfig(runtimeId, subsystem == LauncherSubsystem.Console);
  }
}
