/*
 * Registers a Roslyn-enabled hook inside the Roslyn host support zone, and switches it on exactly
 * when the current solution's interaction context is not local.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Roslyn.Host;
using JetBrains.Roslyn.Host.Integration.Monitor;
using JetBrains.Util;

namespace JetBrains.Ijent;

[SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)] //Should be the same as the origin hook
[ZoneMarker(typeof(IRoslynHostSupportZone))]
public class ExternalInteractionContextRoslynEnabledHook(ILogger logger) : RoslynEnabledHook(logger, !InteractionContext.SolutionContext.IsLocal());
