// Stand-in for the vendor platform's Whitespace: a run of whitespace as counts of tabs and spaces.
namespace JetBrains.MelbeTra.Psi.Impl.CodeStyle
{
  public readonly struct Whitespace
  {
    public Whitespace(int tabs, int spaces) { Tabs = tabs; Spaces = spaces; }
    public int Tabs { get; }
    public int Spaces { get; }
  }
}
