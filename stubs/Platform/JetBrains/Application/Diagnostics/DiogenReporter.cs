// Stand-in for the vendor platform's DiogenReporter: reports the freezes that watchdogs find; here
// to the log.
using JetBrains.Util;
using JetBrains.Application.Parts;

namespace JetBrains.Application.Diagnostics
{
  [ShellComponent]
  public class DiogenReporter
  {
    private readonly ILogger myLogger;

    public DiogenReporter(ILogger logger) { myLogger = logger; }

    public void Report(string title, string text) => myLogger.Warn($"{title}: {text}");
  }
}
