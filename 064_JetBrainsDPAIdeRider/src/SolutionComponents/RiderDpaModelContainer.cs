/*
 * Supplies the solution's DPA protocol model to other DPA components by reading it from the
 * solution's protocol once, at construction.
 */
using JetBrains.Application.Parts;
using JetBrains.DPA.Ide.Core.SolutionComponents;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Rider.SolutionComponents
{
  using ProjectModel;

  [SolutionComponent(Instantiation.LegacyDefault)]
  public class RiderDpaModelContainer : DpaModelContainer
  {
    public RiderDpaModelContainer(ISolution solution)
    {
      Model = solution.GetProtocolSolution().GetDpaModel();
    }
  }
}
