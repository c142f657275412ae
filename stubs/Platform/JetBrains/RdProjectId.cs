// Stand-in for the vendor platform's RdProjectId: the id of a project (or of a solution) that the
// backend and the other side share, as text (a number for the build host's projects). The files of
// the build host, the protocol's solution model and the plug-ins all name it from their own
// namespaces, so it stands in the root namespace, where each of them finds it.
using System;
using JetBrains.Rd;
using JetBrains.Rd.Impl;

namespace JetBrains
{
  public sealed class RdProjectId : IEquatable<RdProjectId>
  {
    public RdProjectId(string value) { Value = value; }

    public RdProjectId(int value) : this(value.ToString()) { }

    public string Value { get; }
    public bool Equals(RdProjectId other) => other is not null && Value == other.Value;
    public override bool Equals(object obj) => Equals(obj as RdProjectId);
    public override int GetHashCode() => Value.GetHashCode();
    public override string ToString() => "Project#" + Value;

    public static readonly CtxReadDelegate<RdProjectId> Read = (ctx, reader) => new RdProjectId(Serializers.ReadString(ctx, reader));
    public static readonly CtxWriteDelegate<RdProjectId> Write = (ctx, writer, value) => Serializers.WriteString(ctx, writer, value.Value);
  }
}
