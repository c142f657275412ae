// Stand-in for the rd framework's RdSecureString: a secret (a password) that the protocol carries as
// it is (as a string), compares by its contents, and prints without them.
namespace JetBrains.Rd.Impl
{
  public readonly struct RdSecureString : System.IEquatable<RdSecureString>
  {
    public RdSecureString(string contents) { Contents = contents; }

    public string Contents { get; }

    public static readonly CtxReadDelegate<RdSecureString> Read = (ctx, reader) => new RdSecureString(reader.ReadString());
    public static readonly CtxWriteDelegate<RdSecureString> Write = (ctx, writer, value) => writer.Write(value.Contents);

    public bool Equals(RdSecureString other) => Contents == other.Contents;
    public override bool Equals(object obj) => obj is RdSecureString other && Equals(other);
    public override int GetHashCode() => Contents?.GetHashCode() ?? 0;
    public static bool operator ==(RdSecureString left, RdSecureString right) => left.Equals(right);
    public static bool operator !=(RdSecureString left, RdSecureString right) => !left.Equals(right);

    public override string ToString() => "RdSecureString";
  }
}
