/*
 * Lets code that works on lite metadata types handle each kind of type in its own method, with the
 * result type chosen by the subclass. A caller invokes Visit, which reads the type's flags and
 * passes on only what that kind needs: the element type and rank of an array, the type a pointer
 * or by-ref points at, or the generic arguments of a class.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  /// <summary>
  /// Dispatches a type to the method for its kind: array, pointer, by-ref, nullable, enum, generic
  /// parameter (other) or class.
  /// </summary>
  public abstract class MetadataTypeLiteVisitor<T>
  {
    /// <summary>
    /// The checks run from top to bottom and the first match wins. A by-ref to an array therefore
    /// goes to VisitByRef, with the array as its underlying type, and a nullable reaches
    /// VisitNullable before the enum check runs. VisitNullable receives the first generic argument
    /// as the underlying type, and every type that matches no check ends in VisitClass.
    /// </summary>
    public virtual T Visit([NotNull] IMetadataTypeLite type)
    {
      if (type.IsArray) return VisitArray(type.ElementType, type.ArrayRank);
      if (type.IsPointer) return VisitPointer(type.ElementType);
      if (type.IsByRef) return VisitByRef(type.ElementType);
      if (type.IsGenericParameter) return VisitOther(type);
      if (type.IsNullable()) return VisitNullable(type, type.GenericArguments[0]);
      if (type.IsEnum) return VisitEnum(type);
      return VisitClass(type, type.GenericArguments);
    }

    protected abstract T VisitArray([NotNull] IMetadataTypeLite elementType, int rank);
    protected abstract T VisitPointer([NotNull] IMetadataTypeLite underlyingType);
    protected abstract T VisitByRef([NotNull] IMetadataTypeLite underlyingType);
    protected abstract T VisitEnum([NotNull] IMetadataTypeLite enumType);
    protected abstract T VisitNullable([NotNull] IMetadataTypeLite nullableType, [NotNull] IMetadataTypeLite underlyingType);
    protected abstract T VisitOther([NotNull] IMetadataTypeLite type);
    protected abstract T VisitClass([NotNull] IMetadataTypeLite classType, [NotNull] IMetadataTypeLite[] genericArguments);
  }
}
