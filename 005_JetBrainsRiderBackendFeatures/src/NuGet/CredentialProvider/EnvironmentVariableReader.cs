/*
 * Serves a fixed set of environment variables to NuGet code through IEnvironmentVariableReader.
 * The set is built once in the constructor, and every lookup reads only that dictionary, never the
 * real process environment.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using NuGet.Common;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider
{
  internal sealed class EnvironmentVariableReader : IEnvironmentVariableReader
  {
    private readonly IReadOnlyDictionary<string, string> myEnvironmentVariables;

    public EnvironmentVariableReader([CanBeNull] string dotNetCliPath)
    {
      myEnvironmentVariables = ComposeEnvironmentVariables(dotNetCliPath);
    }

    public string GetEnvironmentVariable(string variable)
    {
      // Any name not added in ComposeEnvironmentVariables returns null, and lookups use the
      // default case-sensitive string comparison.
      return myEnvironmentVariables.GetValueOrDefault(variable);
    }

    [NotNull]
    private static IReadOnlyDictionary<string, string> ComposeEnvironmentVariables([CanBeNull] string dotNetCliPath)
    {
      var variables = new Dictionary<string, string>();
      // When the path is null or empty, DOTNET_HOST_PATH is omitted, so a read of it returns null.
      if (!string.IsNullOrEmpty(dotNetCliPath))
      {
        // this variable ensures that the credential provider will use correct dotnet if overridden by global.json
        variables["DOTNET_HOST_PATH"] = dotNetCliPath;
      }

      // The entries below are added whatever the path is.
      variables["NUGET_PLUGIN_IDLE_TIMEOUT_IN_SECONDS"] = "120";
      variables["NUGET_CREDENTIALPROVIDER_VSTS_TOKENTYPE"] = "SelfDescribing";
      variables["NUGET_CREDENTIALPROVIDER_SESSIONTOKENCACHE_ENABLED"] = "True";
      variables["NUGET_CREDENTIALPROVIDER_ADAL_FILECACHE_ENABLED"] = "True";
      variables["NUGET_CREDENTIALPROVIDER_MSAL_FILECACHE_ENABLED"] = "True";
      variables["NUGET_CREDENTIALPROVIDER_MSAL_ALLOW_BROKER"] = "False";

      return variables;
    }
  }
}
