/*
 * Represents a remote interaction context whose file system, process execution, tunnels and
 * environment access each go through Ijent-backed interaction objects built around one shared
 * InteractionContextModel. The constructor passes this object to every sub-interaction and to the
 * serializer, so they all refer back to the same context. Registry access, path interning and the
 * platform API are not offered, and their properties return null.
 */
using JetBrains.Annotations;
using JetBrains.Ijent.Environment;
using JetBrains.Ijent.Execution;
using JetBrains.Ijent.Execution.Output;
using JetBrains.Ijent.FileSystem;
using JetBrains.Ijent.FileSystem.Streams;
using JetBrains.Ijent.FileSystem.Watchers;
using JetBrains.Ijent.Tunnels;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Platforms;
using JetBrains.Util.Tunnels;

namespace JetBrains.Ijent;

internal class IjentInteractionContext : ConcurrentUserDataHolder, IInteractionContext
{
  public IjentInteractionContext(
    [NotNull] string id,
    HabitatDetector.JetPlatform platform,
    [NotNull] string root,
    [NotNull] IjentFileStreamFactory fileStreamFactory,
    [NotNull] IJentFileWatchers watchers,
    [NotNull] IJentProcesses processes,
    [NotNull] IjentOutputs outputs,
    [NotNull] InteractionContextModel model
  )
  {
    // Platform and ContextId are assigned first, so both are already set when this object is
    // passed to the constructors below.
    Platform = platform;
    ContextId = id;
    Serializer = new IjentInteractionContextSerializer(this);
    VirtualFileSystemInteraction = new IjentFileSystemInteraction(model, this, fileStreamFactory, watchers, root);
    ExecutionInteraction = new IjentExecutionInteraction(model, this, processes, outputs);
    TunnelsInteraction = new IjentTunnelsInteraction(model, this);
    EnvironmentInteraction = new IJentEnvironmentInteraction(model, this);
  }

  public IVirtualFileSystemInteraction VirtualFileSystemInteraction { get; }

  /// <summary>
  /// Callers must handle a null registry interaction for a remote context.
  /// </summary>
  public IRegistryInteraction? RegistryInteraction => null;

  public IEnvironmentInteraction EnvironmentInteraction { get; }

  public HabitatDetector.JetPlatform Platform { get; }

  /// <summary>
  /// Only the Windows platform value counts; every other platform reports false.
  /// </summary>
  public bool IsWindowsContext => Platform == HabitatDetector.JetPlatform.Windows;

  public string ContextId { get; }

  public IVirtualFileSystemPathIntern? CurrentIntern => null;

# pragma warning disable CS0618
  public IPlatformApi? PlatformApi => null;
# pragma warning restore CS0618

  public IExecutionInteraction ExecutionInteraction { get; }

  public ITunnelsInteraction TunnelsInteraction { get; }

  public IInteractionContextSerializer Serializer { get; }

  public void ClearIntern()
  {
   // Intern is not used in remote scenarios
  }

  public void AllowIntern(Lifetime lifetime, IVirtualFileSystemPathIntern intern)
  {
   // Intern is not used in remote scenarios
  }
}
