namespace JetBrains.Rider.Backend.Features.Debugger.Sessions.Requests
{
  /// <summary>
  /// A request that a debug session takes from its worker and processes on the main thread.
  /// </summary>
  internal interface IDebuggerSessionRequest
  {
  }
}
