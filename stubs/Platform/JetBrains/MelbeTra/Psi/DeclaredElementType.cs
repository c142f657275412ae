// Stand-in for the vendor platform's DeclaredElementType: a kind of code element (class, method, ...).
namespace JetBrains.MelbeTra.Psi
{
  public class DeclaredElementType
  {
    public DeclaredElementType(string name) { Name = name; }

    public string Name { get; }
    public virtual string PresentableName => Name;

    public override string ToString() => Name;
  }
}
