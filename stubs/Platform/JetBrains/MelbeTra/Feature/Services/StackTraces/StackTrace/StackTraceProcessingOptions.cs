// Stand-in for the vendor platform's StackTraceProcessingOptions: what the parser does beyond splitting the text.
using System;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace
{
  [Flags]
  public enum StackTraceProcessingOptions
  {
    None = 0,
    ResolveIdentifiers = 1,
    ResolveActuality = 2
  }
}
