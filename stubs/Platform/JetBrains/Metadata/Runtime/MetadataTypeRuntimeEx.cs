// Stand-in for the vendor platform's runtime view of metadata types: their definitions and the runtime's implicit numeric conversions.
using System.Linq;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Runtime
{
  public static class MetadataTypeRuntimeEx
  {
    private static readonly string[][] ourWidenings =
    {
      new[] { "System.SByte", "System.Int16", "System.Int32", "System.Int64", "System.Single", "System.Double", "System.Decimal" },
      new[] { "System.Byte", "System.Int16", "System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64", "System.Single", "System.Double", "System.Decimal" },
      new[] { "System.Int16", "System.Int32", "System.Int64", "System.Single", "System.Double", "System.Decimal" },
      new[] { "System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64", "System.Single", "System.Double", "System.Decimal" },
      new[] { "System.Int32", "System.Int64", "System.Single", "System.Double", "System.Decimal" },
      new[] { "System.UInt32", "System.Int64", "System.UInt64", "System.Single", "System.Double", "System.Decimal" },
      new[] { "System.Int64", "System.Single", "System.Double", "System.Decimal" },
      new[] { "System.UInt64", "System.Single", "System.Double", "System.Decimal" },
      new[] { "System.Char", "System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64", "System.Single", "System.Double", "System.Decimal" },
      new[] { "System.Single", "System.Double" }
    };

    /// <summary>The type's definition (an array's element type's); null for a type of no definition (a generic parameter, a pointer).</summary>
    public static IMetadataTypeInfo GetTypeInfoForMetadataType(this IMetadataType type) => MetadataUtil.GetTypeInfoForMetadataType(type);

    /// <summary>Whether the C# implicit numeric conversion takes a value of the type to the other (not the identity).</summary>
    public static bool IsImplicitNumericConvertibleTo(this IMetadataType from, IMetadataType to) =>
      from is IMetadataClassType source && to is IMetadataClassType target &&
      ourWidenings.Any(x => x[0] == source.Type.FullyQualifiedName && x.Skip(1).Contains(target.Type.FullyQualifiedName));
  }
}
