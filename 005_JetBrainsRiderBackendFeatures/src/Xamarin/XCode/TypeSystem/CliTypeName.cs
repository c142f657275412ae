/*
 * Wraps a dot-separated CLI type name in an immutable value type that can be built from a full
 * name, from a namespace plus a short name, or from a type element's CLR name. It splits the name
 * at the last dot and converts it to a metadata type name. A default instance holds null, which
 * FullName reports as an empty string and IsEmpty detects.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem
{
  public struct CliTypeName : IEquatable<CliTypeName>
  {
    [CanBeNull]
    private readonly string myFullName;

    #region API

    public CliTypeName([NotNull] string fullName)
    {
      myFullName = fullName;
    }

    public CliTypeName([CanBeNull] string @namespace, [NotNull] string name)
    {
      // A null or empty namespace yields the bare name, so ("", "Foo") gives "Foo" and ("A.B",
      // "Foo") gives "A.B.Foo".
      myFullName = @namespace.IsNullOrEmpty() ? name : @namespace + "." + name;
    }

    public CliTypeName([NotNull] ITypeElement typeElement)
    {
      myFullName = typeElement.GetClrName().FullName;
    }

    [NotNull]
    public string FullName => myFullName ?? string.Empty;

    [NotNull]
    public string ShortName
    {
      get
      {
        // Splits at the last dot, so "A.B.Foo" gives "Foo"; a name without dots is returned whole.
        int pos = FullName.LastIndexOf('.');
        return pos == -1 ? FullName : FullName.Substring(pos + 1);
      }
    }

    [NotNull]
    // MelbeTra disable once InconsistentNaming
    public string Namespace
    {
      get
      {
        int pos = FullName.LastIndexOf('.');
        return pos == -1 ? FullName : FullName.Substring(0, pos);
      }
    }

    public bool IsEmpty => myFullName == null;

    [NotNull, Pure]
    public IClrTypeName ToClrTypeName()
    {
      return new ClrTypeName(FullName);
    }

    #endregion

    #region Equality

    public bool Equals(CliTypeName other)
    {
      // Compares the raw field, so a default instance and one built from an empty string are
      // unequal even though both report an empty FullName.
      return string.Equals(myFullName, other.myFullName);
    }

    public override bool Equals(object obj)
    {
      return obj is CliTypeName && Equals((CliTypeName) obj);
    }

    public override int GetHashCode()
    {
      return myFullName?.GetHashCode() ?? -1;
    }

    public override string ToString()
    {
      return FullName;
    }

    #endregion
  }
}
