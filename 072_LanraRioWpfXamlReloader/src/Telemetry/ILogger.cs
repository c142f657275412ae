using System;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Telemetry;

/// <summary>Minimal logging facade so we avoid coupling to any specific framework.</summary>
public interface ILogger {
  /// <summary>
  /// Only warnings and errors carry an exception, and it may be null.
  /// </summary>
  void LogDebug(string message);
  void LogInfo(string message);
  void LogWarning(string message, [CanBeNull] Exception exception = null);
  void LogError(string message, [CanBeNull] Exception exception = null);
}
