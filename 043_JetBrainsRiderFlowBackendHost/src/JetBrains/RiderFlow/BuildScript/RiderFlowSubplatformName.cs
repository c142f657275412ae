using JetBrains.Application.BuildScript.Solution;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BuildScript
{
  /// <summary>The subplatform the game-engine plug-in's backend is built and packaged as.</summary>
  public static class RiderFlowSubplatformName
  {
    public static readonly SubplatformName Name = new SubplatformName(RelativePath.Parse(RiderFlowConstants.ProductTechnicalName));
  }
}
