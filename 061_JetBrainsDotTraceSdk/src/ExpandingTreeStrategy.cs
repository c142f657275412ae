/*
 * Presets of UpdateRequestOptions for call-tree expansion. ExpandUpToBranchingPoint copies
 * InterestingNode's four settings and changes only the final constructor argument to 1.
 */
using JetBrains.Common.Util.RemotableTree;
using JetBrains.DotTrace.Sdk.SnapshotScope;

namespace JetBrains.DotTrace.Sdk;

public static class ExpandingTreeStrategy
{
  private static UpdateRequestOptions CreateInterestingNodePlusOne()
  {
    var n = UpdateRequestOptions.InterestingNode;
    return new UpdateRequestOptions(n.AbsoluteExpandPercent, n.RelativeToParentExpandPercent, n.IsSystemFoldedByDefault, n.ForceExpandFirstNode, 1);
  }

  public static readonly UpdateRequestOptions ExpandUpToBranchingPoint = CreateInterestingNodePlusOne();
  /// <summary>
  /// Every expansion setting is null, false or zero.
  /// </summary>
  public static readonly UpdateRequestOptions JustOneNode = new(null, null, false, false, 0);
  public static readonly UpdateRequestOptions MyFullTree = new(1e-5, null, true, false, minimumAbsoluteLevels: 1);
  /// <summary>
  /// Declared after ExpandUpToBranchingPoint because static initializers run in textual order.
  /// Placed above it, this would be null.
  /// </summary>
  public static readonly UpdateRequestOptions Default = ExpandUpToBranchingPoint;
}
