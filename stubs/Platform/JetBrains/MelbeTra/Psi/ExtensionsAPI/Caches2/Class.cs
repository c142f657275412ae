// Stand-in for the vendor IDE's code model: a class that the symbol caches read from a source file
// (the stand-in code model parses no file, so it makes none).
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.Caches2
{
  public abstract class Class : ITypeElement
  {
    public abstract string ShortName { get; }
    public abstract bool IsValid();
    public abstract DeclaredElementType GetElementType();
    public abstract IPsiServices GetPsiServices();
    public abstract IList<JetBrains.MelbeTra.Psi.Tree.IDeclaration> GetDeclarations();
    public abstract JetBrains.Util.HybridCollection<IPsiSourceFile> GetSourceFiles();
    public abstract IEnumerable<IDeclaredElement> GetMembers();
    public abstract JetBrains.Metadata.Reader.API.IClrTypeName GetClrName();
    public abstract INamespace GetContainingNamespace();
    public abstract bool IsDescendantOf(ITypeElement other);
  }
}
