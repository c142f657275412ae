using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure.Configuration;
using Microsoft.Artifacts.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensions.Msal;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure
{
  public struct AuthorizationInfo
  {
    /// <summary>
    /// Gets or sets the Azure AD authority URI for the current authentication attempt.
    /// </summary>
    public Uri EntraAuthorityUri { get; set; }

    /// <summary>
    /// Gets or sets the Entra Tenant ID for the current authentication attempt.
    /// </summary>
    public string EntraTenantId { get; set; }
  }

  /// <summary>
  /// A factory to retrieve <see href="https://aka.ms/msal-net-authentication-result">MSALTokenProvider implementations</see>.
  /// </summary>
  /// <remarks>
  /// Initializes a new instance of the <see cref="MsalTokenProvidersFactory"/> class.
  /// </remarks>
  /// <param name="config">credential handler config.</param>
  /// <param name="logger">A logger instance for logging.</param>
  internal class MsalTokenProvidersFactory(AzureProviderConfig config, ILogger logger) : ITokenProvidersFactory
  {
    private readonly AzureProviderConfig myConfig = config;

    private readonly ILogger myLogger = logger;

    /// <summary>
    /// This is created on the first GetAsync with the file cache enabled and reused afterwards. It
    /// stays null when the file cache is disabled.
    /// </summary>
    private MsalCacheHelper myCache;

    /// <summary>
    /// Gets the <see href="https://aka.ms/msal-net-authentication-result"/> instances.
    /// </summary>
    /// <returns>a list of <see href="https://aka.ms/msal-net-authentication-result"/> instances</returns>
    public async Task<IEnumerable<ITokenProvider>> GetAsync(Uri authority)
    {
      if (myCache == null && myConfig.EnableMsalFileCache)
      {
        myCache = await MsalCache.GetMsalCacheHelperAsync(myConfig.MsalFileCacheLocation, this.myLogger);
      }

      // This throws NotSupportedException off Windows when MsalAllowBroker is set.
      var publicClientAppBuilder = AzureArtifactsExtensions.WithBroker(AzureArtifacts.CreateDefaultBuilder(authority),
          myConfig.MsalAllowBroker,
          myConfig.MsalBrokerWindow,
          myLogger)
        .WithHttpClientFactory(HttpClientFactory.Default);
      var publicClientApp = publicClientAppBuilder
        .WithLogging((level, message, containsPii) =>
        {
          // Whether messages may contain personal data is decided by EnablePiiLogging below. The
          // containsPii flag is not checked here.
          myLogger.LogTrace("MSAL Log ({level}): {message}", level, message);
        }, null, myConfig.EnablePiiLogging)
        .Build();

      // A new application is built on every call. Without a registered file cache, each one starts
      // with an empty in-memory token cache.
      myCache?.RegisterCache(publicClientApp.UserTokenCache);

      return this.GetSupportedProviders(publicClientApp);
    }

    private IEnumerable<ITokenProvider> GetSupportedProviders(IPublicClientApplication app)
    {
      // Device-code sign-in is dropped. The filter is lazy and runs when the caller enumerates the
      // result.
      return MsalTokenProviders.Get(app, myLogger)
        .Where(provider => provider is not MsalDeviceCodeTokenProvider);
    }
  }
}
