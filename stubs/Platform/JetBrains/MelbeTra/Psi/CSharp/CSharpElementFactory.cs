// Stand-in for the vendor platform's CSharpElementFactory: makes C# syntax for a context, here an
// attribute of a type with its arguments (as source text; the stand-in has no C# parser).
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp
{
  public sealed class CSharpElementFactory
  {
    private CSharpElementFactory() { }

    public static CSharpElementFactory GetInstance(ITreeNode context) => new CSharpElementFactory();

    /// <summary>An attribute of the type with the string arguments given, positional then named.</summary>
    public IAttribute CreateAttribute(ITypeElement type, string[] positionalArguments, (string Name, string Value)[] namedArguments) =>
      new Attribute(type, $"[{type.ShortName}({string.Join(", ", positionalArguments.Select(Quote).Concat(namedArguments.Select(a => a.Name + " = " + Quote(a.Value))))})]");

    private static string Quote(string value) => value == null ? "null" : "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";

    private sealed class Attribute : IAttribute
    {
      private readonly string myText;

      public Attribute(ITypeElement type, string text)
      {
        Type = type;
        myText = text;
      }

      public ITypeElement Type { get; }
      public ITreeNode Parent => null;
      public ITreeNode FirstChild => null;
      public ITreeNode LastChild => null;
      public ITreeNode NextSibling => null;
      public ITreeNode PrevSibling => null;
      public PsiLanguageType Language => CSharpLanguage.Instance;
      public string GetText() => myText;
      public bool IsValid() => true;
      public DocumentRange GetDocumentRange() => DocumentRange.InvalidRange;
      public IPsiSourceFile GetSourceFile() => null;
    }
  }
}
