// Stand-in for the vendor platform's LoggingLevel, from the most to the least severe.
namespace JetBrains.Diagnostics
{
  public enum LoggingLevel
  {
    OFF = 0,
    FATAL = 1,
    ERROR = 2,
    WARN = 3,
    INFO = 4,
    VERBOSE = 5,
    TRACE = 6
  }
}
