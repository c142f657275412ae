// Stand-in for the vendor build system's IAddFilesToDeploymentPackagings: a build part that adds
// files to the deployed packages, from the packages they are made of.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Storage;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Application.BuildScript.Install
{
  public interface IAddFilesToDeploymentPackagings
  {
    Task<IReadOnlyCollection<ImmutableFileItem>> AddFilesAsync(Lifetime lifetime, IReadOnlyCollection<IJetNugetPackage> packages, ILogger logger);
  }
}
