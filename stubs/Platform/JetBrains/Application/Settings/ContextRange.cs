// Stand-in for the vendor platform's ContextRange: the scope a settings value is read in and
// written to (the whole application, or a solution's layers).
namespace JetBrains.Application.Settings
{
  public sealed class ContextRange
  {
    private ContextRange(string name) { Name = name; }

    public static readonly ContextRange ApplicationWide = new ContextRange("ApplicationWide");

    public string Name { get; }
    public override string ToString() => Name;
  }
}
