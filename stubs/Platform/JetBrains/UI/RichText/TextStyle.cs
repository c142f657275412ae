// Stand-in for the vendor platform's TextStyle: the style of a part of a rich text, here by the
// name of the text attributes the IDE draws it with.
namespace JetBrains.UI.RichText
{
  public sealed class TextStyle
  {
    public static readonly TextStyle Default = new TextStyle(null);

    public TextStyle(string attributesKey) { AttributesKey = attributesKey; }

    public string AttributesKey { get; }
    public override string ToString() => AttributesKey ?? "";
  }
}
