/*
 * Shared formatting for non-class type shapes, each built by visiting the inner type and adding a
 * suffix or bracket. Subclasses supply VisitClass, and enums are routed there with their own
 * generic arguments.
 */
using System;
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API.Formatting
{
  public abstract class TypeFormattingVisitorBase : MetadataTypeLiteVisitor<string>
  {
    [NotNull]
    public ITypeFormattingOptions Options { get; }

    protected TypeFormattingVisitorBase([NotNull] ITypeFormattingOptions options)
    {
      Options = options;
    }

    protected override string VisitArray(IMetadataTypeLite elementType, int rank)
    {
      // Rank n gives n-1 commas, so rank 1 prints T[] and rank 2 prints T[,].
      string arrayCommas = new string(',', rank - 1);

      return Visit(elementType) + "[" + arrayCommas + "]";
    }

    protected override string VisitPointer(IMetadataTypeLite underlyingType)
    {
      return Visit(underlyingType) + "*";
    }

    protected override string VisitByRef(IMetadataTypeLite underlyingType)
    {
      return Visit(underlyingType) + "&";
    }

    protected override string VisitEnum(IMetadataTypeLite enumType)
    {
      return VisitClass(enumType, enumType.GenericArguments);
    }

    protected override string VisitNullable(IMetadataTypeLite nullableType, IMetadataTypeLite underlyingType)
    {
      return Visit(underlyingType) + "?";
    }

    protected override string VisitOther(IMetadataTypeLite type)
    {
      // Other kinds of type use the full name only when fully qualified names are requested.
      return !Options.FullyQualifiedNames ? type.ShortName : type.FullName;
    }

    protected static string TrimApostrophe(string name)
    {
      int index = name.IndexOf('`');
      // An index of 0 also leaves the name as it is, so a leading backtick is kept; List`1 becomes
      // List.
      return index <= 0 ? name : name.Substring(0, index);
    }
  }
}
