// Stand-in for the vendor platform's RdProjectId: the build host's id of a project.
using System;

namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdProjectId : IEquatable<RdProjectId>
  {
    public RdProjectId(int value) { Value = value; }

    public int Value { get; }
    public bool Equals(RdProjectId other) => other is not null && Value == other.Value;
    public override bool Equals(object obj) => Equals(obj as RdProjectId);
    public override int GetHashCode() => Value;
    public override string ToString() => "Project#" + Value;
  }
}
