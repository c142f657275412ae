// Stand-in for the vendor platform's NodeType: the type of a node of a syntax tree, by name.
namespace JetBrains.MelbeTra.Psi.Tree
{
  public abstract class NodeType
  {
    protected NodeType(string name) { Name = name; }
    public string Name { get; }
    public override string ToString() => Name;
  }
}
