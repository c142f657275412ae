// Stand-in for the vendor platform's StringSource: a string of the parts' catalog.
namespace JetBrains.Application.Catalogs
{
  public readonly struct StringSource
  {
    private readonly string myText;

    public StringSource(string text) { myText = text; }

    public string ToRuntimeString() => myText;
  }
}
