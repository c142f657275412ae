/*
 * Exposes an integer debuggee timestamp and a method that increments it.
 */
namespace Mono.Debugging.Utils
{
  public interface IDebuggeeTimeStamp
  {
    int DebuggeeTimestamp { get; }

    int IncrementDebuggeeTimestamp();
  }
}
