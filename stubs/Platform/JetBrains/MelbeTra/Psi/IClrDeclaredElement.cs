// Stand-in for the vendor platform's IClrDeclaredElement: an element of the code of a .NET language.
namespace JetBrains.MelbeTra.Psi
{
  public interface IClrDeclaredElement : IDeclaredElement
  {
    /// <summary>The type that declares the element, or null (none known to the stand-in code model).</summary>
    ITypeElement GetContainingType() => null;
    /// <summary>The module that declares the element, where known.</summary>
    JetBrains.MelbeTra.Psi.Modules.IPsiModule Module => null;
    /// <summary>The substitution of the type parameters the element is seen with (none in the stand-in code model).</summary>
    JetBrains.MelbeTra.Psi.Resolve.ISubstitution IdSubstitution => JetBrains.MelbeTra.Psi.Resolve.EmptySubstitution.INSTANCE;
  }
}
