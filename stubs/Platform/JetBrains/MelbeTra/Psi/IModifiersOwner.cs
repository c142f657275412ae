// Stand-in for the vendor platform's IModifiersOwner: an element with modifiers.
namespace JetBrains.MelbeTra.Psi
{
  public interface IModifiersOwner
  {
    bool IsStatic { get; }
  }
}
