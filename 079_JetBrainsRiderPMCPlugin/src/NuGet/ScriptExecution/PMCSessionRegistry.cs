/*
 * Keeps one PMCSessionContext per live protocol connection. When a model is set up, it builds a
 * context with a fresh script-state map, adds it to Sessions and removes it when the connection
 * lifetime ends; it also binds two synchronous model calls to PackageContentsReader.
 */
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.ScriptExecution;
using JetBrains.Rider.PMC.Plugin.Protocol;
using NuGet.Packaging.Core;
using System.Collections.Concurrent;

namespace JetBrains.Rider.PMC.Plugin.NuGet.ScriptExecution;

[SolutionComponent(Instantiation.DemandAnySolutionComponent)]
public class PMCSessionRegistry : IPSModelInitializer
{
  public void SetupModel(RdPsModuleBackendModel model, JetBrains.Lifetimes.Lifetime connectionLifetime, IScheduler scheduler)
  {
    var sessionData = new PMCSessionContext(
      model,
      connectionLifetime,
      new ConcurrentDictionary<PackageIdentity, PackageScriptState>()
    );

    Sessions.Add(sessionData);
    // Removal on termination keeps Sessions limited to connections that are still open.
    connectionLifetime.OnTermination(() => { Sessions.Remove(sessionData); });

    model.GetPackageAssemblyReferences.SetSync(PackageContentsReader.GetPackageAssemblyReferences);
    model.GetPackageFiles.SetSync(PackageContentsReader.GetPackageFiles);
  }

  /// <summary>
  /// A viewable list, so other components can react as sessions are added or removed.
  /// </summary>
  public IViewableList<PMCSessionContext> Sessions { get; } = new ViewableList<PMCSessionContext>();
}
