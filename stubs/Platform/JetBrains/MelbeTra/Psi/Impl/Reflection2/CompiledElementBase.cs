// Stand-in for the vendor platform's CompiledElementBase: an element of a compiled assembly, of a module
// of the solution.
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.MelbeTra.Psi.Impl.Reflection2
{
  public abstract class CompiledElementBase : ICompiledElement
  {
    protected CompiledElementBase(IPsiModule module) => Module = module;

    public IPsiModule Module { get; }
    public abstract string ShortName { get; }
    public abstract bool IsValid();
    public abstract DeclaredElementType GetElementType();
    public System.Collections.Generic.IList<JetBrains.MelbeTra.Psi.Tree.IDeclaration> GetDeclarations() => new JetBrains.MelbeTra.Psi.Tree.IDeclaration[0];
    public JetBrains.Util.HybridCollection<IPsiSourceFile> GetSourceFiles() => new JetBrains.Util.HybridCollection<IPsiSourceFile>(new IPsiSourceFile[0]);

    public IPsiServices GetPsiServices() => Module.GetSolution().GetPsiServices();

    /// <summary>The element's id in XML documentation, from its metadata.</summary>
    public abstract string XMLDocId { get; }

    /// <summary>The type that declares the element (null for a type of no declaring type).</summary>
    public virtual ITypeElement GetContainingType() => null;
  }
}
