// Stand-in for the vendor platform's ISourceLinkCredentialProvider: gives the credentials for a
// server of source files that asks for them; providers are asked by their priority, the lowest first.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Symbols.SourceLinks
{
  public interface ISourceLinkCredentialProvider
  {
    int Priority { get; }
    Task<SourceLinkCredentials> GetAsync(Lifetime lifetime, Uri authUri);
  }
}
