// Stand-in for the profiler's snapshot API (not here): a range of a snapshot's timeline, in ticks,
// from its left border up to its right one.
namespace JetBrains.Common.Util.Transforms
{
  public readonly record struct ModelRange(ulong Left, ulong Right)
  {
    public ulong Length => Right - Left;

    public static ModelRange FromBorders(ulong left, ulong right) => new ModelRange(left, right);

    public ModelRange? Intersect(ModelRange other)
    {
      var left = System.Math.Max(Left, other.Left);
      var right = System.Math.Min(Right, other.Right);
      return left < right ? new ModelRange(left, right) : null;
    }
  }
}
