// Stand-in for the vendor platform's NuGetHost: runs NuGet's protocol resources of a package
// source (through NuGet's own client), keeps the IDE's NuGet log and makes a credential service
// NuGet's.
using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Logging;
using NuGet.Common;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;

namespace JetBrains.ProjectModel.NuGet.Shell
{
  [SolutionComponent]
  public class NuGetHost
  {
    private readonly Signal<NuGetLogMessage> myLog = new Signal<NuGetLogMessage>();

    public NuGetHost() { InternalNuGetLoggerAdapter = new NuGetNativeLogger(this); }

    public ISignal<NuGetLogMessage> Log => myLog;
    public ILogger InternalNuGetLoggerAdapter { get; }

    /// <summary>Runs the function with the resource of the source; the default when the source has no such resource.</summary>
    public async Task<TResult> Execute<TResource, TResult>(NuGetFeed feed, Func<TResource, Task<TResult>> function, object options) where TResource : class, INuGetResource
    {
      var repository = global::NuGet.Protocol.Core.Types.Repository.Factory.GetCoreV3(feed.NativeSource);
      var resource = await repository.GetResourceAsync<TResource>();
      return resource == null ? default : await function(resource);
    }

    /// <summary>Makes the service NuGet's credential service (for its HTTP sources) while the lifetime lasts.</summary>
    public void RegisterNuGetCredentialService(JetBrains.Lifetimes.Lifetime lifetime, global::NuGet.Configuration.ICredentialService service)
    {
      HttpHandlerResourceV3.CredentialService = new Lazy<global::NuGet.Configuration.ICredentialService>(() => service);
      lifetime.OnTermination(() => HttpHandlerResourceV3.CredentialService = null);
    }
  }
}
