// Stand-in for the vendor platform's LanguageService: the services of a language, among them its
// code formatter, its lexer and its parser.
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi
{
  public abstract class LanguageService
  {
    public abstract ICodeFormatter CodeFormatter { get; }

    /// <summary>The type declarations of a file's syntax tree, outer before inner.</summary>
    public System.Collections.Generic.IEnumerable<Tree.ITypeDeclaration> FindTypeDeclarations(Tree.IFile file)
    {
      var pending = new System.Collections.Generic.Stack<Tree.ITreeNode>();
      pending.Push(file);
      while (pending.Count > 0)
      {
        var node = pending.Pop();
        if (node is Tree.ITypeDeclaration declaration) yield return declaration;
        for (var child = node.LastChild; child != null; child = child.PrevSibling) pending.Push(child);
      }
    }

    /// <summary>Whether the name can name an element of the kind: an identifier (a letter or underscore, then letters, digits or underscores).</summary>
    public virtual bool IsValidName(DeclaredElementType elementType, string name) =>
      !string.IsNullOrEmpty(name) && (char.IsLetter(name[0]) || name[0] == '_') && System.Linq.Enumerable.All(name, c => char.IsLetterOrDigit(c) || c == '_');

    public abstract ILexerFactory GetPrimaryLexerFactory();
    public abstract IParser CreateParser(ILexer lexer, IPsiModule module, IPsiSourceFile sourceFile);
  }
}
