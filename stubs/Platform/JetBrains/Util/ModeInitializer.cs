// Stand-in for the vendor platform's ModeInitializer, which a program calls first to set up the
// platform's run modes. The stand-in has no run modes: it only notes that it ran.
namespace JetBrains.Util
{
  public static class ModeInitializer
  {
    public static bool IsInitialized { get; private set; }

    public static void Init() => IsInitialized = true;
  }
}
