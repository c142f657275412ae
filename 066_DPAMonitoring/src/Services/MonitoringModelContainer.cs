/*
 * Holds the monitoring tool's protocol model for one solution. The model is fetched once, from the
 * solution's protocol connection, when the component is built.
 */
using DPA.Core.Models;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace DPA.Monitoring.Services
{
  [SolutionComponent]
  public class MonitoringModelContainer : IMonitoringModelContainer
  {
    public MonitoringModelContainer(ISolution solution)
    {
      Model = solution.GetProtocolSolution().GetMonitoringToolModel();
    }

    public MonitoringToolModel Model { get; protected set; }
  }
}
