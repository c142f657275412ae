// Stand-in for the vendor platform's CSharpElementFactory: makes C# nodes from code. The C# parser is not here: a statement is one node of its text, with no error elements.
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp
{
  public class CSharpElementFactory
  {
    private CSharpElementFactory(IPsiModule module) { Module = module; }

    public IPsiModule Module { get; }

    public static CSharpElementFactory GetInstance(IPsiModule module) => new CSharpElementFactory(module);

    public ICSharpStatement CreateStatement(string format) => new Statement(format);

    private sealed class Statement : TreeElement, ICSharpStatement
    {
      public Statement(string text) : base(StatementNodeType.Instance, CSharpLanguage.Instance, text) { }
    }

    private sealed class StatementNodeType : NodeType
    {
      public static readonly StatementNodeType Instance = new StatementNodeType();
      private StatementNodeType() : base("STATEMENT") { }
    }
  }
}
