// Stand-in for the vendor build system's helpers of IAddFilesToDeploymentPackagings: the files
// that all of them add, in their order.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Storage;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Application.BuildScript.Install
{
  public static class AddFilesToDeploymentPackagingsEx
  {
    public static async Task<List<ImmutableFileItem>> AddFilesAsync(this IAddFilesToDeploymentPackagings[] emitters, Lifetime lifetime, IReadOnlyCollection<IJetNugetPackage> packages, ILogger logger)
    {
      var files = new List<ImmutableFileItem>();
      foreach (var emitter in emitters) files.AddRange(await emitter.AddFilesAsync(lifetime, packages, logger));
      return files;
    }
  }
}
