// Stand-in for the vendor platform's analyzer-worker model: third-party code (an analyzer, a
// generator) that failed in the worker.
namespace JetBrains.Roslyn.Host.Models
{
  public sealed class RdThirdPartyError
  {
    public RdThirdPartyError(RdThirdPartyErrorCause cause, string source, string message, string details)
    {
      Cause = cause;
      Source = source;
      Message = message;
      Details = details;
    }

    public RdThirdPartyErrorCause Cause { get; }
    public string Source { get; }
    public string Message { get; }
    public string Details { get; }
  }
}
