/*
 * Finds Xamarin SDKs either for one build tool or across a set of build tools; both results are
 * declared non-null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel.BuildTools;

namespace JetBrains.Rider.Backend.Features.Xamarin.Detect
{
  public interface IXamarinSdkProvider
  {
    [NotNull]
    IReadOnlyCollection<XamarinSdk> GetBuildToolSdks([NotNull] IBuildTool buildTool);

    [NotNull]
    IReadOnlyCollection<XamarinSdk> GetMachineSdks([NotNull] IReadOnlyCollection<IBuildTool> buildTools);
  }
}
