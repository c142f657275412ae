namespace Mono.Debugging.Client.Values.DelegateSubscribers
{
  /// <summary>Where the method a delegate calls is written: its source file and the position it starts at.</summary>
  public record DelegateSourceInfo(string FilePath, int Line, int Column);
}
