/*
 * Describes a product bundled into a Rider build as a build artifact that can be serialized member
 * by member. Each artifact has a product name, a subplatform, an optional dot-files folder and a
 * flag for common plugin files. Identity, hashing and ordering all rest on the subplatform's
 * relative path alone, so two artifacts with different product names but the same subplatform path
 * count as equal. The other fields are carried as data and shown only through `ToString` for the
 * name.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Serialization;

namespace JetBrains.Rider.Backend.Install
{
  [BuildArtifact(Cardinality.FewOrOne)]
  [MemberwiseSerializable]
  public class RiderBundledProductArtifact : IEquatable<RiderBundledProductArtifact>, IComparable<RiderBundledProductArtifact>, IComparable
  {
    /// <summary>
    /// Never null and never empty; the constructor rejects both.
    /// </summary>
    [NotNull]
    public readonly string ProductName;
    [NotNull]
    public readonly SubplatformName SubplatformName;
    [NotNull]
    public readonly RelativePath DotFilesFolder;
    public readonly bool AllowCommonPluginFiles;

    /// <summary>
    /// Only `productname` and `subplatform` are required; a missing dot-files folder becomes
    /// `RelativePath.Empty`, and common plugin files are allowed by default.
    /// </summary>
    public RiderBundledProductArtifact([NotNull] string productname, [NotNull] SubplatformName subplatform, RelativePath dotFilesFolder = null, bool allowCommonPluginFiles = true)
    {
      // An empty name is rejected with `ArgumentOutOfRangeException` before the null check runs.
      if (StringUtil.IsEmpty(productname))
        throw new ArgumentOutOfRangeException(nameof(productname), "Product name must not be empty.");
      ProductName = productname ?? throw new ArgumentNullException(nameof(productname));
      SubplatformName = subplatform ?? throw new ArgumentNullException(nameof(subplatform));
      DotFilesFolder = dotFilesFolder ?? RelativePath.Empty;
      AllowCommonPluginFiles = allowCommonPluginFiles;
    }

    /// <summary>
    /// Orders by subplatform path only, so `ProductName` and the other fields never affect sort
    /// position; a null `other` sorts before this instance.
    /// </summary>
    public int CompareTo(RiderBundledProductArtifact other)
    {
      if (ReferenceEquals(this, other))
        return 0;
      if (other is null)
        return 1;
      // The first pass ignores case, so "Foo" and "foo" compare equal here and fall through to the
      // ordinal tie-break.
      var subplatformNameComparison = string.Compare(SubplatformName.RelativePath.FullPath,
        other.SubplatformName.RelativePath.FullPath, StringComparison.OrdinalIgnoreCase);
      if (subplatformNameComparison != 0)
        return subplatformNameComparison;
      // Enforce ordinal comparison to make sure we match the paths if
      // they are identical up to casing
      return string.Compare(SubplatformName.RelativePath.FullPath, other.SubplatformName.RelativePath.FullPath,
        StringComparison.Ordinal);
    }

    /// <summary>
    /// Non-generic entry point: null sorts before this instance, and any other type throws instead
    /// of returning an order.
    /// </summary>
    public int CompareTo(object obj)
    {
      if (ReferenceEquals(null, obj)) return 1;
      if (ReferenceEquals(this, obj)) return 0;
      if (!(obj is RiderBundledProductArtifact))
        throw new ArgumentException($"Object must be of type {nameof(RiderBundledProductArtifact)}");
      return CompareTo((RiderBundledProductArtifact)obj);
    }

    /// <summary>
    /// Equality uses only the subplatform's relative path, which matches the field used by
    /// `GetHashCode`.
    /// </summary>
    public bool Equals(RiderBundledProductArtifact other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;

      return SubplatformName.RelativePath.Equals(other.SubplatformName.RelativePath);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact same runtime type, so an instance of a derived class never equals a
      // base instance.
      if (obj.GetType() != GetType()) return false;
      return Equals((RiderBundledProductArtifact)obj);
    }

    public override int GetHashCode()
    {
      // Hashes the same path that `Equals` compares, so equal artifacts land in the same hash
      // bucket.
      return SubplatformName.RelativePath.GetHashCode();
    }

    /// <summary>
    /// Static `object.Equals` handles null operands itself and otherwise calls the virtual
    /// `Equals(object)`.
    /// </summary>
    public static bool operator ==(RiderBundledProductArtifact left, RiderBundledProductArtifact right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(RiderBundledProductArtifact left, RiderBundledProductArtifact right)
    {
      return !Equals(left, right);
    }

    public override string ToString()
    {
      // Example output for product "Rider" on subplatform X: `Rider(X)`, with the name quoted only
      // where `QuoteIfNeeded` decides.
      return $"{ProductName.QuoteIfNeeded()}({SubplatformName})";
    }
  }
}
