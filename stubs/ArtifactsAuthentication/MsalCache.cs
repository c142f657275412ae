// Stand-in for the Azure Artifacts authentication library's MsalCache: MSAL's token cache in a file
// (MSAL's own cache helper keeps it).
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Identity.Client.Extensions.Msal;

namespace Microsoft.Artifacts.Authentication
{
  public static class MsalCache
  {
    public static string DefaultMsalCacheLocation { get; } =
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ".IdentityService", "msal.cache");

    public static Task<MsalCacheHelper> GetMsalCacheHelperAsync(string cacheLocation, ILogger logger) =>
      MsalCacheHelper.CreateAsync(new StorageCreationPropertiesBuilder(Path.GetFileName(cacheLocation), Path.GetDirectoryName(cacheLocation))
        .WithUnprotectedFile().Build());
  }
}
