// Stand-in for the vendor platform's shared empty actions, which the Android keystore loader imports
// statically without using one so far.
namespace JetBrains.Util
{
  public static class EmptyAction
  {
    /// <summary>The action that does nothing.</summary>
    public static readonly System.Action Instance = () => { };
  }
}
