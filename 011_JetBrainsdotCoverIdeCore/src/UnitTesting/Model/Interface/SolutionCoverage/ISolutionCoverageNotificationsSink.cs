using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage
{
  /// <summary>
  /// Takes what the solution's coverage tells the user while it works.
  /// </summary>
  public interface ISolutionCoverageNotificationsSink
  {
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
