// Stand-in for the vendor platform's IFusHost: records the activities of a solution for the usage
// statistics.
namespace JetBrains.RdBackend.Common.Features.Fus
{
  public interface IFusHost
  {
    ISolutionActivity StartSolutionActivity(string name);
  }
}
