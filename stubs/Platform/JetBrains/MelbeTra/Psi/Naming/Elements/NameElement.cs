// Stand-in for the vendor platform's NameElement: a piece of a parsed name.

namespace JetBrains.MelbeTra.Psi.Naming.Elements
{
  public class NameElement
  {
    public NameElement(string text) { Text = text; }

    public string Text { get; }
  }
}
