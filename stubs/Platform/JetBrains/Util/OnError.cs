// Stand-in for the vendor platform's OnError: what to do with a failure: throw it, log it (as an
// error, a warning or a verbose message), ignore it, or hand it to a handler of its own.
using System;
using JetBrains.Util.Logging;

namespace JetBrains.Util
{
  public sealed class OnError
  {
    private readonly Action<Exception> myHandler;

    public OnError(string name, Action<Exception> handler, bool rethrow)
    {
      Name = name;
      myHandler = handler;
      Rethrow = rethrow;
    }

    public string Name { get; }
    public bool Rethrow { get; }

    public static readonly OnError Throw = new OnError(nameof(Throw), null, true);
    public static readonly OnError LogException = new OnError(nameof(LogException), e => Logger.GetLogger(typeof(OnError)).Error(e), false);
    public static readonly OnError LogExceptionSilently = new OnError(nameof(LogExceptionSilently), e => Logger.GetLogger(typeof(OnError)).Warn(e), false);
    public static readonly OnError Ignore = new OnError(nameof(Ignore), _ => { }, false);

    public static OnError Error(ILogger logger) => new OnError(nameof(Error), e => logger.Error(e), false);

    public static OnError Verbose(ILogger logger, string message, bool rethrow) =>
      new OnError(nameof(Verbose), e => logger.Verbose((message == null ? "" : message + ": ") + e.Message), rethrow);

    /// <summary>Deals with the failure: hands it to the handler, then throws it where asked.</summary>
    public void Handle(Exception exception)
    {
      myHandler?.Invoke(exception);
      if (Rethrow) throw exception;
    }

    public override string ToString() => Name;
  }
}
