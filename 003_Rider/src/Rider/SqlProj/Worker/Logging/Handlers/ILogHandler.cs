using JetBrains.Diagnostics.Internal;

namespace Rider.Sqlproj.Worker.Logging.Handlers;

/// <summary>
/// Interface for log handlers, which process log messages.
/// </summary>
internal interface ILogHandler
{
  /// <summary>
  /// Called once for each log message that reaches this handler.
  /// </summary>
  void Handle(LeveledMessage message);
}
