// Stand-in for the vendor platform's ExceptionOrigin: how an exception came to be logged: logged
// by the code, or observed by the runtime (an unobserved task's exception).
namespace JetBrains.Diagnostics
{
  public enum ExceptionOrigin
  {
    Logged,
    ExceptionObserved
  }
}
