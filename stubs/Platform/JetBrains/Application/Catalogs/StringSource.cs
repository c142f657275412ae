// Stand-in for the vendor platform's StringSource: a string of the parts' catalog.
namespace JetBrains.Application.Catalogs
{
  public readonly struct StringSource
  {
    private readonly string myText;

    public StringSource(string text) { myText = text; }

    public string ToRuntimeString() => myText;

    public static explicit operator StringSource(string text) => new StringSource(text);

    /// <summary>A type's name without its generic arity and arguments.</summary>
    public StringSource GetTypeNameWithoutGenericArgs()
    {
      var tick = myText.IndexOf('`');
      return tick < 0 ? this : new StringSource(myText.Substring(0, tick));
    }
  }
}
