// Stand-in for the vendor platform's StandardPreconditions: the token whose holder alone is meant to
// set a property made read-only with it.
namespace JetBrains.DataFlow
{
  public static class StandardPreconditions
  {
    public sealed class ReadonlyToken
    {
      public ReadonlyToken(string name) { Name = name; }
      public string Name { get; }
      public override string ToString() => Name;
    }
  }
}
