// Stand-in for the vendor platform's answer of a sign-in to a server of source files: the status
// that the server answered the URI with.
using System.Net;

namespace JetBrains.Symbols.SourceLinks
{
  public sealed class SourceLinkAuthorizationResult
  {
    public SourceLinkAuthorizationResult(HttpStatusCode status) { Status = status; }

    public HttpStatusCode Status { get; }
  }
}
