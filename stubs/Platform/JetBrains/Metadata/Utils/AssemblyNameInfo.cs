// Stand-in for the vendor platform's AssemblyNameInfo: an assembly's identity (name, version,
// culture, public key token), compared by name and version.
using System;
using System.Reflection;

namespace JetBrains.Metadata.Utils
{
  public sealed class AssemblyNameInfo : IEquatable<AssemblyNameInfo>
  {
    public static readonly AssemblyNameInfo Empty = new(string.Empty, null, null, null);

    public AssemblyNameInfo(string name, Version version, string culture, byte[] publicKeyToken)
    {
      Name = name ?? string.Empty;
      Version = version;
      Culture = culture;
      PublicKeyToken = publicKeyToken;
    }

    public string Name { get; }
    public Version Version { get; }
    public string Culture { get; }
    public byte[] PublicKeyToken { get; }

    public string FullName => ToAssemblyName().FullName;

    public AssemblyName ToAssemblyName()
    {
      var name = new AssemblyName(Name) { Version = Version, CultureName = Culture };
      if (PublicKeyToken != null) name.SetPublicKeyToken(PublicKeyToken);
      return name;
    }

    /// <summary>Parses a display name such as "Foo, Version=1.0.0.0"; an error when it is not one.</summary>
    public static AssemblyNameInfo Parse(string displayName) => TryParse(displayName) ?? throw new ArgumentException($"Not an assembly name: '{displayName}'");

    /// <summary>Parses a display name such as "Foo, Version=1.0.0.0, Culture=neutral"; null when it is not one.</summary>
    public static AssemblyNameInfo TryParse(string displayName)
    {
      if (string.IsNullOrWhiteSpace(displayName)) return null;
      try
      {
        var name = new AssemblyName(displayName);
        return new AssemblyNameInfo(name.Name, name.Version, name.CultureName, name.GetPublicKeyToken());
      }
      catch (Exception)
      {
        return null;
      }
    }

    public bool Equals(AssemblyNameInfo other) =>
      other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase) && Equals(Version, other.Version);

    public override bool Equals(object obj) => Equals(obj as AssemblyNameInfo);
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
    public override string ToString() => FullName;
  }
}
