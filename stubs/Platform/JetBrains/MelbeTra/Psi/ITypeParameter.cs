// Stand-in for the vendor platform's ITypeParameter: a type parameter of a generic type or method.
namespace JetBrains.MelbeTra.Psi
{
  public interface ITypeParameter : ITypeElement
  {
    bool IsValueType { get; }
    bool IsReferenceType { get; }
    bool IsUnmanagedType { get; }
    bool IsNotNullableValueOrReferenceType { get; }
    bool HasDefaultConstructor { get; }
    bool AllowsByRefLikeType { get; }
    System.Collections.Generic.IList<IType> TypeConstraints { get; }
  }
}
