// Stand-in for the vendor platform's LogLog: the logging of logging itself. A failure inside a
// logger goes to the standard error stream instead of to the caller.
using System;

namespace JetBrains.Diagnostics
{
  public static class LogLog
  {
    public static void Catch(Action action)
    {
      try
      {
        action();
      }
      catch (Exception e)
      {
        Console.Error.WriteLine("Logging failed: " + e);
      }
    }
  }
}
