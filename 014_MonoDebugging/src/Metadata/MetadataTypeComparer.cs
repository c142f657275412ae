using System.Collections.Generic;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Metadata
{
  /// <summary>Compares the types of signatures by their full names, generic arguments included.</summary>
  public sealed class MetadataTypeComparer : IEqualityComparer<IMetadataType>
  {
    public static readonly MetadataTypeComparer Instance = new();

    public bool Equals(IMetadataType x, IMetadataType y) => ReferenceEquals(x, y) || x != null && y != null && x.FullName == y.FullName;

    public int GetHashCode(IMetadataType obj) => obj.FullName.GetHashCode();
  }
}
