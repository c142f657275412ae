// Stand-in for the vendor platform's ISourceLinkCredentialStore: keeps the credentials that the
// user gave for a server of source files.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Symbols.SourceLinks
{
  public interface ISourceLinkCredentialStore
  {
    Task<bool> SetAsync(Lifetime lifetime, Uri authUri, SourceLinkCredentials credentials);
  }
}
