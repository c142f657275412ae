namespace Mono.Debugging.Client.CallStacks
{
  /// <summary>
  /// A modifier written before a method signature; ToString gives the C# keyword.
  /// </summary>
  public sealed class Modifier
  {
    private readonly string myKeyword;

    private Modifier(string keyword) => myKeyword = keyword;

    public static readonly Modifier Public = new("public");
    public static readonly Modifier Protected = new("protected");
    public static readonly Modifier Internal = new("internal");
    public static readonly Modifier Private = new("private");
    public static readonly Modifier Static = new("static");
    public static readonly Modifier Virtual = new("virtual");
    public static readonly Modifier Abstract = new("abstract");
    public static readonly Modifier Async = new("async");
    public static readonly Modifier New = new("new");
    /// <summary>An async method whose state machine has run to its end.</summary>
    public static readonly Modifier Returned = new("returned");

    public override string ToString() => myKeyword;
  }
}
