// Stand-in for the vendor platform's HttpVerb: the HTTP method an endpoint answers, or any.

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings
{
  /// <summary>
  /// Verbs compare by name, which Of uppercases, so Of("get") equals Of("GET"); Any() is the name
  /// "*".
  /// </summary>
  public sealed class HttpVerb
  {
    private readonly string myName;
    private HttpVerb(string name) { myName = name; }

    public static HttpVerb Any() => new HttpVerb("*");
    public static HttpVerb Of(string name) => new HttpVerb(name.ToUpperInvariant());

    public override bool Equals(object obj) => obj is HttpVerb other && myName == other.myName;
    public override int GetHashCode() => myName.GetHashCode();
    public static bool operator ==(HttpVerb a, HttpVerb b) => Equals(a, b);
    public static bool operator !=(HttpVerb a, HttpVerb b) => !Equals(a, b);
    public override string ToString() => myName;
  }
}
