// Stand-in for the vendor platform's SourceLinkCredentials: the user name and password (or token)
// for a server of source files, or none.
namespace JetBrains.Symbols.SourceLinks
{
  public sealed class SourceLinkCredentials
  {
    public static readonly SourceLinkCredentials Unsuccess = new SourceLinkCredentials(null, null);

    public SourceLinkCredentials(string userName, string password)
    {
      UserName = userName;
      Password = password;
    }

    public string UserName { get; }
    public string Password { get; }
    public bool IsSuccess => UserName != null;
  }
}
