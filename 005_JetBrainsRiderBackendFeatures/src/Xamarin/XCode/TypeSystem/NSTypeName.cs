/*
 * Value type for an Objective-C type name in which "id" and "NSObject" are treated as the same
 * name.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem
{
  public struct NSTypeName : IEquatable<NSTypeName>
  {
    private const string ID = "id";
    private const string NS_OBJECT = "NSObject";

    [CanBeNull] private readonly string myName;

    [NotNull]
    public string Name => myName ?? string.Empty;

    /// <summary>
    /// Only a default value has a null name; its Name is the empty string, and it equals only other
    /// default values.
    /// </summary>
    public bool IsEmpty => myName == null;

    public NSTypeName([NotNull] string name)
    {
      // The name is normalized on entry, so new NSTypeName("id") has Name "NSObject", equals new
      // NSTypeName("NSObject"), and AsId turns it back into "id".
      myName = name == ID ? NS_OBJECT : name;
    }

    public bool IsNSObject() => myName == NS_OBJECT;

    public string AsId()
    {
      if (!IsNSObject())
        return Name;

      return ID;
    }

    public string ToCliName() => Name.Capitalize();

    /// <summary>
    /// The comparison is ordinal and case-sensitive.
    /// </summary>
    public bool Equals(NSTypeName other) => string.Equals(myName, other.myName);

    public override bool Equals(object obj)
    {
      if (obj is NSTypeName)
      {
        var other = (NSTypeName) obj;
        return Equals(other);
      }

      return false;
    }

    /// <summary>
    /// -1 is the hash of the default value, which agrees with Equals treating two null names as
    /// equal.
    /// </summary>
    public override int GetHashCode() => myName?.GetHashCode() ?? -1;

    public override string ToString() => Name;
  }
}
