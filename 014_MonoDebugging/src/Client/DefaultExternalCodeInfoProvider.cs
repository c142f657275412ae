/*
 * Classifies an assembly as user or external code by whether it matches one of the session's
 * output assemblies, and answers Unsure when there are no output assemblies at all. It plugs into
 * ExternalCodeInfoProvider as a custom provider with priority 0.
 */
using System.Linq;
using Debugger.Common;
using JetBrains.Metadata.Utils;
using Mono.Debugging.Autofac;
using Mono.Debugging.ExternalProviders;

namespace Mono.Debugging.Client
{
  [DebuggerSessionComponent]
  public class DefaultExternalCodeInfoProvider : ICustomExternalCodeInfoProvider
  {
    private readonly IOutputAssembliesProvider myOutputAssembliesProvider;

    public int Priority => 0;

    public DefaultExternalCodeInfoProvider(IOutputAssembliesProvider outputAssembliesProvider) =>
      myOutputAssembliesProvider = outputAssembliesProvider;

    public ExternalCodeInfo GetExternalCodeInfo(AssemblyNameInfo assemblyNameInfo)
    {
      // Reading .Result blocks the calling thread until the output assemblies have been produced.
      var outputAssemblies = myOutputAssembliesProvider.GetOutputAssemblies().Result;
      // Answering Unsure rather than ExternalCode lets ExternalCodeInfoProvider go on to any
      // provider ordered after this one.
      if (outputAssemblies.IsEmpty)
        return ExternalCodeInfo.Unsure;
      return outputAssemblies.GetOutputAssemblies(assemblyNameInfo).Any()
        ? ExternalCodeInfo.UserCode
        : ExternalCodeInfo.ExternalCode;
    }
  }
}
