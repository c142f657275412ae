namespace Mono.Debugging.Backend.DFA
{
  /// <summary>A source line the analysis reached.</summary>
  public record DFAProgressInfo(int Line, int Column);
}
