using System.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage
{
  /// <summary>
  /// Takes what the solution's coverage tells the user while it works.
  /// </summary>
  public interface ISolutionCoverageNotificationsSink
  {
    /// <summary>
    /// What is told now, each with its type and text, for as long as it is told.
    /// </summary>
    IReadonlyCollectionEvents<(NotificationType, string)> Notifications { get; }

    /// <summary>
    /// An operation in progress, told for as long as the lifetime lasts.
    /// </summary>
    void AddOperationNotification(Lifetime lifetime, string message);

    /// <summary>
    /// An operation in progress, told until the task ends.
    /// </summary>
    void AddNotification(string message, Task task);
  }
}
