// Stand-in for the vendor platform's RdSecureString: a secret text that the protocol carries (its
// contents are not printed).
using System;
using JetBrains.Rd.Impl;

namespace JetBrains.Rd
{
  public sealed class RdSecureString : IEquatable<RdSecureString>
  {
    public RdSecureString(string contents) { Contents = contents; }

    public string Contents { get; }

    public static readonly CtxReadDelegate<RdSecureString> Read = (ctx, reader) => new RdSecureString(reader.ReadString());
    public static readonly CtxWriteDelegate<RdSecureString> Write = (ctx, writer, value) => writer.Write(value.Contents);

    public bool Equals(RdSecureString other) => other != null && Contents == other.Contents;
    public override bool Equals(object obj) => Equals(obj as RdSecureString);
    public override int GetHashCode() => Contents?.GetHashCode() ?? 0;
    public override string ToString() => "RdSecureString";
  }
}
