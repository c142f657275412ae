using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Artifacts.Authentication;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure
{
  /// <summary>
  /// Gives the token providers (see <see cref="ITokenProvider"/>) of the sign-in authority of an
  /// Azure Artifacts feed.
  /// </summary>
  public interface ITokenProvidersFactory
  {
    Task<IEnumerable<ITokenProvider>> GetAsync(Uri authority);
  }
}
