// Stand-in for the vendor platform's OccurrenceKind: how a usage uses its element, along one axis of
// classification.
namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class OccurrenceKind
  {
    public static readonly OccurrenceKind Other = new OccurrenceKind("Other", OccurrenceKindClassificationAxis.Semantic, true);

    private readonly string myName;

    public OccurrenceKind(string name, OccurrenceKindClassificationAxis axis, bool isPrimary)
    {
      myName = name;
      Axis = axis;
      IsPrimary = isPrimary;
    }

    public OccurrenceKindClassificationAxis Axis { get; }
    public bool IsPrimary { get; }

    public override string ToString() => myName;
  }
}
