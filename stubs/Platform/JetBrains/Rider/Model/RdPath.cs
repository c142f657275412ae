// Stand-in for the protocol model's RdPath: a file path as the IDE and its backend exchange it.
// It stands here, not in the model project, because the vendor platform's path conversions (in
// this project, JetBrains.IDE.RdPathEx) make it from and into its paths.
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Model
{
  public sealed class RdPath : IPrintable, IEquatable<RdPath>
  {
    public RdPath(string value) { Value = value ?? throw new ArgumentNullException(nameof(value)); }

    public string Value { get; }

    public static CtxReadDelegate<RdPath> Read = (ctx, reader) => new RdPath(reader.ReadString());
    public static CtxWriteDelegate<RdPath> Write = (ctx, writer, value) => writer.Write(value.Value);

    public bool Equals(RdPath other) => other != null && Value == other.Value;
    public override bool Equals(object obj) => Equals(obj as RdPath);
    public override int GetHashCode() => Value.GetHashCode();
    public void Print(PrettyPrinter printer) => printer.Print(Value);
    public override string ToString() => Value;
  }
}
