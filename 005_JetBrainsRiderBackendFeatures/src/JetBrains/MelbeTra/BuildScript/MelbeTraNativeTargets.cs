/*
 * Target names are built at compile time by prefixing a shared namespace string.
 */
namespace JetBrains.MelbeTra.BuildScript;

internal static class MelbeTraNativeTargets {
  const string Prefix = "JetBrains.MelbeTra.";
  public const string WinRTLauncher = Prefix + "WinRTLauncher";
}
