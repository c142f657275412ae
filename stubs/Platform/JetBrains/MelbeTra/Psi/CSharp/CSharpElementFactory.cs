// Stand-in for the vendor platform's CSharpElementFactory: makes C# nodes from code. The C# parser is not here: a statement, an attribute, or a documentation comment, is one node of its text, with no error elements.
using System.Linq;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.CSharp
{
  public class CSharpElementFactory
  {
    private CSharpElementFactory(IPsiModule module) { Module = module; }

    public IPsiModule Module { get; }

    public static CSharpElementFactory GetInstance(IPsiModule module) => new CSharpElementFactory(module);

    /// <summary>The factory of the module of the node's file.</summary>
    public static CSharpElementFactory GetInstance(ITreeNode context) => new CSharpElementFactory(context.GetPsiModule());

    public ICSharpStatement CreateStatement(string format) => new Statement(format);

    /// <summary>An attribute of the type with the string arguments given, positional then named.</summary>
    public IAttribute CreateAttribute(ITypeElement type, string[] positionalArguments, (string Name, string Value)[] namedArguments) =>
      new Attribute(type, $"[{type.ShortName}({string.Join(", ", positionalArguments.Select(Quote).Concat(namedArguments.Select(a => a.Name + " = " + Quote(a.Value))))})]");

    private static string Quote(string value) => value == null ? "null" : "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";

    private sealed class Attribute : TreeElement, IAttribute
    {
      public Attribute(ITypeElement type, string text) : base(AttributeNodeType.Instance, CSharpLanguage.Instance, text) { Type = type; }
      public ITypeElement Type { get; }
    }

    private sealed class AttributeNodeType : NodeType
    {
      public static readonly AttributeNodeType Instance = new AttributeNodeType();
      private AttributeNodeType() : base("ATTRIBUTE") { }
    }

    /// <summary>A documentation comment of the text's lines, each after "///".</summary>
    public ICSharpDocCommentBlock CreateDocCommentBlock(string text) =>
      new DocCommentBlock(string.Join("\n", text.TrimEnd('\r', '\n').SplitByNewLine().Select(line => "/// " + line)));

    private sealed class DocCommentBlock : TreeElement, ICSharpDocCommentBlock
    {
      public DocCommentBlock(string text) : base(DocCommentBlockNodeType.Instance, CSharpLanguage.Instance, text) { }
      public void Accept<TContext>(TreeNodeVisitor<TContext> visitor, TContext context) => visitor.VisitNode(this, context);
      // The code model parses no XML of a comment it makes.
      public JetBrains.MelbeTra.Psi.Xml.XmlDocComments.IDocCommentXmlPsi GetXmlPsi() => null;

      /// <summary>The XML of the comment's lines without their "///"; null where it is not well-formed.</summary>
      public System.Xml.XmlNode GetXML(ITypeMember member)
      {
        var document = new System.Xml.XmlDocument();
        try { document.LoadXml("<member>" + string.Join("\n", GetText().SplitByNewLine().Select(line => line.TrimStart().TrimFromStart("///"))) + "</member>"); }
        catch (System.Xml.XmlException) { return null; }
        return document.DocumentElement;
      }
    }

    private sealed class DocCommentBlockNodeType : NodeType
    {
      public static readonly DocCommentBlockNodeType Instance = new DocCommentBlockNodeType();
      private DocCommentBlockNodeType() : base("DOC_COMMENT_BLOCK") { }
    }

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
