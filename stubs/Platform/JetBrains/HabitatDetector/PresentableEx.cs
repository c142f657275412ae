// Stand-in for the vendor platform's presentation of runtime and architecture kinds.
namespace JetBrains.HabitatDetector
{
  public static class PresentableEx
  {
    public static string ToPresentableString(this JetClrImplementation clr) => clr switch
    {
      JetClrImplementation.NetFramework => ".NET Framework",
      JetClrImplementation.CoreClr => ".NET",
      _ => clr.ToString()
    };

    public static string ToPresentableString(this JetArchitecture architecture) => architecture.ToString().ToLowerInvariant();

    /// <summary>The architecture's name in platform ids (x64, arm64, ...).</summary>
    public static string ToPlatformIdName(this JetArchitecture architecture) => architecture.ToString().ToLowerInvariant();
  }
}
