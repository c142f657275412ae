namespace Mono.Debugging.Client
{
  /// <summary>
  /// Tells where the expressions of a source file's span are (the calls a line makes); the host,
  /// which has the file's syntax, hands it in.
  /// </summary>
  public interface IExpressionRangeProvider
  {
  }
}
