// Stand-in for the vendor platform's ISourceLinkCredentialManager: signs in to a server of source
// files that refused a download, and tells how the server answers then.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Symbols.SourceLinks
{
  public interface ISourceLinkCredentialManager
  {
    Task<SourceLinkAuthorizationResult> AskAuthorizationTokenAsync(Lifetime lifetime, Uri uri);
  }
}
