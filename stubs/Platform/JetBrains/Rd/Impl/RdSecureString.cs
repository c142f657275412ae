// Stand-in for the rd framework's RdSecureString: a secret (a password) that the protocol carries as
// it is and that prints without its contents.
namespace JetBrains.Rd.Impl
{
  public readonly struct RdSecureString
  {
    public RdSecureString(string contents) { Contents = contents; }

    public string Contents { get; }

    public override string ToString() => "RdSecureString";
  }
}
