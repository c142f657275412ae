/*
 * Logger that discards every message and serves as LoggerProvider's default. It holds no state, so
 * a single shared Instance is enough.
 */
using System;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Telemetry;

internal sealed class NullLogger : ILogger
{
  public static readonly NullLogger Instance = new();
  
  public void LogDebug(string message)
  { }

  public void LogInfo(string message)
  { }

  public void LogWarning(string message, Exception? exception = null)
  { }

  public void LogError(string message, Exception? exception = null)
  { }
}
