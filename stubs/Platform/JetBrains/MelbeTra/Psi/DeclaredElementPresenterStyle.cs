// Stand-in for the vendor platform's DeclaredElementPresenterStyle: how a declared element is shown.
namespace JetBrains.MelbeTra.Psi
{
  public sealed class DeclaredElementPresenterStyle
  {
    public DeclaredElementPresenterStyle(bool qualified) { Qualified = qualified; }

    /// <summary>Whether the element is shown with the type that holds it.</summary>
    public bool Qualified { get; }
  }
}
