// Stand-in for the vendor platform's OnError: what a call does with a failure.
namespace JetBrains.Util
{
  public enum OnError
  {
    Throw,
    LogException,
    LogExceptionSilently,
    Ignore
  }
}
