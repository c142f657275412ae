// Stand-in for the vendor platform's NugetId: the id of a package, compared ignoring case.
using System;

namespace JetBrains.ProjectModel.Assemblies.Interfaces
{
  public readonly struct NugetId : IEquatable<NugetId>
  {
    public NugetId(string id) { ID = id; }

    public string ID { get; }

    public bool Equals(NugetId other) => string.Equals(ID, other.ID, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object obj) => obj is NugetId other && Equals(other);
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ID ?? "");
    public override string ToString() => ID;

    public static explicit operator string(NugetId id) => id.ID;
  }
}
