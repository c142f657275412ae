// Stand-in for the vendor platform's RName: the location of a protocol entity, as the names from
// the protocol's root down to it, each with the separator it is joined by.
namespace JetBrains.Diagnostics
{
  public sealed class RName
  {
    public static readonly RName Empty = new RName(null, "", "");

    public RName(RName parent, string localName, string separator)
    {
      Parent = parent;
      LocalName = localName;
      Separator = separator;
    }

    public RName Parent { get; }
    public string LocalName { get; }
    public string Separator { get; }

    public RName Sub(string localName, string separator) => new RName(this, localName, separator);

    public override string ToString() =>
      Parent == null || Parent == Empty ? LocalName : Parent + Separator + LocalName;
  }
}
