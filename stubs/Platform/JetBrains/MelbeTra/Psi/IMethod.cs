// Stand-in for the vendor platform's IMethod: a method, as a declared element of a type with its attributes.
namespace JetBrains.MelbeTra.Psi
{
  public interface IMethod : ITypeMember, IAttributesOwner
  {
    /// <summary>Whether the method is static (the stand-in code model reads no modifiers: none is).</summary>
    bool IsStatic => false;

    /// <summary>The method's parameters (none read by the stand-in code model).</summary>
    System.Collections.Generic.IList<IParameter> Parameters => System.Array.Empty<IParameter>();

    /// <summary>The method's type parameters (none read by the stand-in code model).</summary>
    System.Collections.Generic.IList<ITypeParameter> TypeParameters => System.Array.Empty<ITypeParameter>();

    /// <summary>The method's return type (none read by the stand-in code model).</summary>
    IType ReturnType => null;
  }
}
