// Stand-in for the vendor platform's INotification: a notification to the user, with its texts, its
// command and dismissal (and what fires when the user takes them), its additional actions and its
// lifetime.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Notifications
{
  public interface INotification
  {
    string Title { get; }
    string Body { get; }
    string Description { get; }
    string ExecuteCommandTitle { get; }
    string DismissCommandTitle { get; }
    bool Silent { get; }
    NotificationSeverity Severity { get; }
    IEnumerable<UserNotificationCommand> AdditionalCommands { get; }
    LifetimeDefinition LifetimeDefinition { get; }
    bool CanBeExecuted { get; }
    ISimpleSignal Executed { get; }
    bool CanBeDismissed { get; }
    ISimpleSignal Dismissed { get; }
  }
}
