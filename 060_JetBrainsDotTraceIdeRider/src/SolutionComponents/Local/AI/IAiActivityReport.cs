/*
 * Contract for reporting an AI activity type together with a message.
 */
using JetBrains.Rider.Model;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  public interface IAiActivityReport
  {
    void Report(ProfilerAiActivityType activity, string message);
  }
}
