// Stand-in for the vendor platform's AINameSuggestionsLogger: writes each name-suggestion exchange
// with the AI assistant to the log.
using System;
using System.IO;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.MelbeTra.Feature.Services.AI.Suggestions
{
  [SolutionComponent]
  public class AINameSuggestionsLogger
  {
    private readonly ILogger myLogger = Logger.GetLogger<AINameSuggestionsLogger>();

    public void OnNameSuggestion(Action<TextWriter> write)
    {
      var writer = new StringWriter();
      write(writer);
      myLogger.Verbose(writer.ToString());
    }
  }
}
