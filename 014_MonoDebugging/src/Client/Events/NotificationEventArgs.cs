using System;
using JetBrains.Annotations;

namespace Mono.Debugging.Client.Events
{
  public enum NotificationType
  {
    Info,
    Warning,
    Error
  }

  /// <summary>What a notification is about.</summary>
  public enum NotificationSubject
  {
    Other
  }

  /// <summary>Something the debugger tells the user about the debuggee (such as symbols it could not read).</summary>
  public class NotificationEventArgs : EventArgs
  {
    public NotificationEventArgs([NotNull] string message, NotificationType type, NotificationSubject subject, bool isImportant)
    {
      Message = message;
      Type = type;
      Subject = subject;
      IsImportant = isImportant;
    }

    [NotNull] public string Message { get; }

    public NotificationType Type { get; }

    public NotificationSubject Subject { get; }

    /// <summary>Whether the user is to see it at once (a balloon), not only in the log.</summary>
    public bool IsImportant { get; }
  }
}
