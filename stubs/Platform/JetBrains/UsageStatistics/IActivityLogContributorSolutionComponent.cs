// Stand-in for the vendor platform's IActivityLogContributorSolutionComponent: a solution component
// that adds what it knows of the solution to the IDE's activity log (a JSON object).
using Newtonsoft.Json.Linq;

namespace JetBrains.UsageStatistics
{
  public interface IActivityLogContributorSolutionComponent
  {
    void ProcessSolutionStatistics(JObject log);
  }
}
