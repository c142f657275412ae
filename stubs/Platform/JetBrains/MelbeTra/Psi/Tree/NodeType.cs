// Stand-in for the vendor platform's NodeType: the type of a node of a syntax tree, by name.
namespace JetBrains.MelbeTra.Psi.Tree
{
  public abstract class NodeType
  {
    protected NodeType(string name) { Name = name; }
    protected NodeType(string name, int index) : this(name) { Index = index; }
    public string Name { get; }
    /// <summary>The number of the node type among those of its language.</summary>
    public int Index { get; }
    public override string ToString() => Name;
  }
}
