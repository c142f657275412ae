namespace Mono.Debugging.Client
{
  /// <summary>What the host knows of the debuggee's types for debugging them; the host hands it in.</summary>
  public interface ITypeDebugInfoProvider
  {
  }
}
