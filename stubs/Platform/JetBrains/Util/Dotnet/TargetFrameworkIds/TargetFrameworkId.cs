// Stand-in for the vendor platform's TargetFrameworkId: a target framework of a project, by its
// moniker (such as net8.0).
using System;

namespace JetBrains.Util.Dotnet.TargetFrameworkIds
{
  public sealed class TargetFrameworkId : IEquatable<TargetFrameworkId>
  {
    public TargetFrameworkId(string uniqueString) { UniqueString = uniqueString; }

    public string UniqueString { get; }
    public bool Equals(TargetFrameworkId other) => other != null && string.Equals(UniqueString, other.UniqueString, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object obj) => Equals(obj as TargetFrameworkId);
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(UniqueString);
    public override string ToString() => UniqueString;
  }
}
