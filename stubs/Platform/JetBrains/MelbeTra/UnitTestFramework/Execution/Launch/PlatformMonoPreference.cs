// Stand-in for the vendor platform's PlatformMonoPreference: which runtime runs .NET Framework tests (Mono is the older name of PreferMono).

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public enum PlatformMonoPreference
  {
    PreferMicrosoftCLR,
    PreferMono,
    Mono = PreferMono
  }
}
