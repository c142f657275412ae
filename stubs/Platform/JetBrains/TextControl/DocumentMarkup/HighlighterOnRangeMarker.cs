// Stand-in for the vendor platform's HighlighterOnRangeMarker: a highlighter of a document's range,
// drawn with a registered id's attributes or its own, with its user data.
using System.Threading;
using JetBrains.DocumentModel;
using JetBrains.Util;

namespace JetBrains.TextControl.DocumentMarkup
{
  public class HighlighterOnRangeMarker : IHighlighter
  {
    private static long ourLastId;

    private readonly RangeMarker myRangeMarker;
    private readonly EitherRegisteredOrCustom myAttributes;
    private readonly UserDataWrapper myUserData;

    public HighlighterOnRangeMarker(RangeMarker rangeMarker, EitherRegisteredOrCustom attributes, AreaType areaType, int? layer, object gutterMark,
      object errorStripe, IHighlighterTooltipProvider tooltipProvider, object tag, UserDataWrapper userData, object owner)
    {
      myRangeMarker = rangeMarker;
      myAttributes = attributes;
      AreaType = areaType;
      Layer = layer;
      myUserData = userData;
      Id = Interlocked.Increment(ref ourLastId);
    }

    public long Id { get; }
    public TextRange Range => myRangeMarker.Range;
    public string AttributeId => myAttributes.RegisteredId;
    public int? Layer { get; }
    public AreaType AreaType { get; }
    public object UserData => myUserData?.Value;

    /// <summary>A registered attributes' id, or attributes of its own.</summary>
    public readonly struct EitherRegisteredOrCustom
    {
      public EitherRegisteredOrCustom(string registeredId, HighlighterAttributes custom)
      {
        RegisteredId = registeredId;
        Custom = custom;
      }

      public string RegisteredId { get; }
      public HighlighterAttributes Custom { get; }
    }
  }
}
