using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Logging;
using JetBrains.ProjectModel.NuGet.Shell;
using NuGet.Configuration;
using NuGet.Credentials;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.ConfigFile
{
  /// <summary>
  /// Lets NuGet use <see href="https://learn.microsoft.com/en-us/nuget/reference/nuget-config-file#packagecredentials">credentials from the NuGet configuration</see>
  /// file when accessing feeds.
  /// </summary>
  public class RiderConfigFileCredentialProvider : ICredentialProvider
  {
    private NuGetHost myNuGetHost;
    private NuGetConfigManager myConfigManager;


    public RiderConfigFileCredentialProvider(NuGetHost  nuGetHost, NuGetConfigManager configManager)
    {
      myNuGetHost = nuGetHost;
      myConfigManager = configManager;
    }

    public async Task<CredentialResponse> GetAsync(Uri uri, IWebProxy? proxy, CredentialRequestType type, string? message,
      bool isRetry,
      bool nonInteractive, CancellationToken cancellationToken)
    {
      // Stored credentials do not change between attempts, so on a retry they have already been
      // tried. Declining lets another provider, such as the frontend dialog, supply new ones.
      if (isRetry)
      {
        return new CredentialResponse(CredentialStatus.ProviderNotApplicable);
      }

      
      // Note, this uses the nuget.config file exactly as defined in NuGet.config, without performing any expanding of
      // environment variables, because the secret management package will do this for us. Don't use the
      // myConfigManager.GetPackageSourceCredentials method here
      var packageSourceCredential = myConfigManager.GetPackageSourceCredentialsRaw(uri);
      // The feed has no packageSourceCredentials entry, so NuGet should ask the next provider.
      if (packageSourceCredential == null)
      {
        LogTrace($"Feed '{uri}' doesn't have credentials stored in the NuGet.config file");
        return new CredentialResponse(CredentialStatus.ProviderNotApplicable);
      }

      LogTrace($"Found stored credentials for feed '{uri}' in the NuGet.config file");

      return new CredentialResponse(new NetworkCredential(packageSourceCredential.Username, packageSourceCredential.Password));
    }

    public string Id => nameof(RiderConfigFileCredentialProvider);

    private void LogTrace(string message)
    {
      // Messages go to the IDE debug log, prefixed with the provider Id so it is clear which
      // provider wrote them.
      myNuGetHost.Log.Fire(NuGetLogMessage.IdeDebug($"{Id}: {message}"));
    }
  }
}
