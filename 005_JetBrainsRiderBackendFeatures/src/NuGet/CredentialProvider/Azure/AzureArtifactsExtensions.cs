using System;
using System.Runtime.InteropServices;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure
{
  using System.Net.Http;

  using Microsoft.Artifacts.Authentication;
  using Microsoft.Extensions.Logging;
  using Microsoft.Identity.Client;
  using Microsoft.Identity.Client.Broker;
  using Microsoft.Identity.Client.Extensions.Msal;

  /// <summary>
  /// Used to inform MSAL that WAM should be used when building a <see cref="IPublicClientApplication" />
  /// </summary>
  public static class AzureArtifactsExtensions
  {
    /// <summary>
    /// Enables MSAL to use WAM as the broker when retrieving credentials for the selected user
    /// </summary>
    /// <param name="builder">MSAL client application builder</param>
    /// <param name="enableBroker">Whether the broker should be used at all</param>
    /// <param name="parentWindowHandle">Window handle to use for parent WAM user interface</param>
    /// <param name="logger">A logger instance for logging</param>
    /// <returns>MSAL client application builder</returns>
    /// <exception cref="NotSupportedException">If WAM is not supported in the current environment</exception>
    public static PublicClientApplicationBuilder WithBroker(this PublicClientApplicationBuilder builder, bool enableBroker, nint parentWindowHandle, ILogger logger)
    {
      // With the broker disabled, the builder is returned unchanged on every platform.
      if (!enableBroker)
      {
        return builder;
      }

      if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
      {
        // The title is shown in the broker dialog. Operating system accounts are listed for
        // selection, and personal Microsoft accounts are passed through. The handle is read
        // whenever MSAL needs a parent window, so it must stay valid for the life of the
        // application.
        logger.LogTrace("MSAL using WAM Broker");
        // Use WAM, result silently retrieved if Windows user has been previously authenticated with same credential (work and school only as of 6/17/2021 SDK 4.29.0)
        return builder.WithBroker(
                new BrokerOptions(BrokerOptions.OperatingSystems.Windows)
                {
                  Title = "Azure DevOps Artifacts",
                  ListOperatingSystemAccounts = true,
                  MsaPassthrough = true
                })
            .WithParentActivityOrWindow(() => parentWindowHandle);
      }

      // Callers that enable the broker on other platforms get this exception, so they must check
      // the platform or leave MsalAllowBroker off.
      throw new NotSupportedException("Broker authentication is available only on Windows at the moment");
    }
  }

  /// <summary>
  /// Provides access to a static <see cref="MsalHttpClientFactory"/> with desired configuration.
  /// </summary>
  public class HttpClientFactory : MsalHttpClientFactory
  {
    /// <summary>
    /// One factory, and so one HttpClient, is shared by every MSAL application that uses Default.
    /// </summary>
    private static readonly HttpClientFactory ourHttpClientFactory;

    /// <summary>
    /// Gets the singleton instance of the <see cref="HttpClientFactory"/> class.
    /// </summary>
    public static HttpClientFactory Default => ourHttpClientFactory;

    /// <inheritdoc />
    public HttpClientFactory(HttpClient httpClient)
      : base(httpClient)
    {
    }

    static HttpClientFactory()
    {
      // UseDefaultCredentials sends the current user's credentials when a server or proxy asks for
      // integrated authentication.
      HttpClient httpClient = new HttpClient(
        new HttpClientHandler
        {
          UseDefaultCredentials = true
        });
      ourHttpClientFactory = new HttpClientFactory(httpClient);
    }
  }
}
