// Stand-in for the vendor platform's BidirectionalMapOnDictionary: a one-to-one map that is looked
// up from either side.
using System.Collections.Generic;

namespace JetBrains.Util.dataStructures
{
  public class BidirectionalMapOnDictionary<TLeft, TRight> : IEnumerable<KeyValuePair<TLeft, TRight>>
  {
    private readonly Dictionary<TLeft, TRight> myLeftToRight = new();
    private readonly Dictionary<TRight, TLeft> myRightToLeft = new();

    public void Add(TLeft left, TRight right)
    {
      myLeftToRight.Add(left, right);
      myRightToLeft.Add(right, left);
    }

    public bool TryGetRightByLeft(TLeft left, out TRight right) => myLeftToRight.TryGetValue(left, out right);
    public bool TryGetLeftByRight(TRight right, out TLeft left) => myRightToLeft.TryGetValue(right, out left);
    public TLeft GetLeftByRight(TRight right) => myRightToLeft[right];
    public TRight this[TLeft left] => myLeftToRight[left];

    public IEnumerator<KeyValuePair<TLeft, TRight>> GetEnumerator() => myLeftToRight.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    public bool RemoveRight(TRight right)
    {
      if (!myRightToLeft.Remove(right, out var left))
        return false;
      myLeftToRight.Remove(left);
      return true;
    }
  }
}
