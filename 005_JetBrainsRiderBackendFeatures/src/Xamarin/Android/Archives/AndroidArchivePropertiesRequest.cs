using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  /// <summary>
  /// MSBuild properties that archiving an Android project reads from the project's evaluation: its
  /// manifest, the package's format, the shared runtime and the signing keystore.
  /// </summary>
  [ShellComponent]
  public class AndroidArchivePropertiesRequest : IProjectPropertiesRequest
  {
    public IEnumerable<string> RequestedProperties =>
      new[] {"AndroidManifest", "AndroidPackageFormat", "AndroidUseSharedRuntime", "AndroidKeyStore", "AndroidSigningKeyStore"};
  }
}
