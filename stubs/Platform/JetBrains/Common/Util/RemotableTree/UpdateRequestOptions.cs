// Stand-in for the vendor platform's UpdateRequestOptions: how far a requested call tree is
// expanded: nodes above an absolute share of the root or a share of their parent, whether system
// calls are folded, whether the first node is always expanded, and the least number of levels.
namespace JetBrains.Common.Util.RemotableTree
{
  public sealed class UpdateRequestOptions
  {
    /// <summary>Expands the nodes that hold most of their parent's time, down to where the time branches.</summary>
    public static readonly UpdateRequestOptions InterestingNode = new UpdateRequestOptions(null, 0.8, true, true);

    public UpdateRequestOptions(double? absoluteExpandPercent, double? relativeToParentExpandPercent, bool isSystemFoldedByDefault, bool forceExpandFirstNode, int minimumAbsoluteLevels = 0)
    {
      AbsoluteExpandPercent = absoluteExpandPercent;
      RelativeToParentExpandPercent = relativeToParentExpandPercent;
      IsSystemFoldedByDefault = isSystemFoldedByDefault;
      ForceExpandFirstNode = forceExpandFirstNode;
      MinimumAbsoluteLevels = minimumAbsoluteLevels;
    }

    public double? AbsoluteExpandPercent { get; }
    public double? RelativeToParentExpandPercent { get; }
    public bool IsSystemFoldedByDefault { get; }
    public bool ForceExpandFirstNode { get; }
    public int MinimumAbsoluteLevels { get; }
  }
}
