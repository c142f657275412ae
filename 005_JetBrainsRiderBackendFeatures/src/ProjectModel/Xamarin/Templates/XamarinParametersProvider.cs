/*
 * Registers the Xamarin template parameters with the .NET template wizard at priority 10. Each Get
 * call builds a new Android API parameter and a new device family parameter, and reuses the three
 * shared static Apple API parameters. The runtime, target framework provider and Android SDK
 * provider given to the constructor are passed only to the Android parameter.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.NuGet.TargetFrameworks;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;
using JetBrains.RdBackend.Common.Features.Toolset;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Templates
{
  [ShellComponent]
  public class XamarinParametersProvider : IDotNetTemplateParameterProvider
  {
    private readonly RiderApplicationRuntime myRuntime;
    private readonly RiderTargetFrameworkProvider myTargetFrameworkProvider;
    private readonly AndroidSdkProvider myAndroidSdkProvider;

    public XamarinParametersProvider(RiderApplicationRuntime runtime,
      RiderTargetFrameworkProvider targetFrameworkProvider, AndroidSdkProvider androidSdkProvider)
    {
      myRuntime = runtime;
      myTargetFrameworkProvider = targetFrameworkProvider;
      myAndroidSdkProvider = androidSdkProvider;
    }

    public int Priority => 10;

    public IReadOnlyCollection<DotNetTemplateParameter> Get()
    {
      // The array order is likely the order in which the parameters are offered, since each
      // parameter hands off to the one at the next index.
      return new DotNetTemplateParameter[]
      {
        new AndroidApiParameter(myRuntime, myTargetFrameworkProvider, myAndroidSdkProvider),
        AppleApiParameter.IOSApiParameter, AppleApiParameter.MacOSApiParameter, AppleApiParameter.TvOSApiParameter,
        new IOSDeviceFamilyParameter()
      };
    }
  }
}
