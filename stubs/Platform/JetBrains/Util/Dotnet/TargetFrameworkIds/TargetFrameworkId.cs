// Stand-in for the vendor platform's TargetFrameworkId: the framework a project builds for, by its
// moniker.
using System;

namespace JetBrains.Util.Dotnet.TargetFrameworkIds
{
  public sealed class TargetFrameworkId : IEquatable<TargetFrameworkId>
  {
    private TargetFrameworkId(string uniqueString) { UniqueString = uniqueString; }

    public string UniqueString { get; }

    public static TargetFrameworkId Create(string moniker) => new TargetFrameworkId(moniker);

    public bool Equals(TargetFrameworkId other) => other is not null && string.Equals(UniqueString, other.UniqueString, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object obj) => Equals(obj as TargetFrameworkId);
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(UniqueString);
    public override string ToString() => UniqueString;
  }
}
