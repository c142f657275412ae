/*
 * Adapts the logger interface to the agent's log by tagging each message with a severity level and
 * a category built from the given name; warnings and errors also pass along an optional exception.
 */
using System;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf;

public class DebugLogger : ILogger
{
  public DebugLogger(string name)
  {
    // For example, the name "Parser" yields the category "HotReloadAgent:Parser".
    myCategory = "HotReloadAgent:" + name;
  }

  public void LogDebug(string message)
  {
    HotReloadAgent.Log("DEBUG", myCategory, message);
  }
  
  public void LogInfo(string message)
  {
    HotReloadAgent.Log("INFO", myCategory, message);
  }

  public void LogWarning(string message, Exception exception = null)
  {
    HotReloadAgent.Log("WARNING", myCategory, message, exception);
  }

  public void LogError(string message, Exception exception = null)
  {
    HotReloadAgent.Log("ERROR", myCategory, message, exception);
  }

  readonly string myCategory;
}
