// Stand-in for the vendor platform's Instantiation: when and on which thread the container creates
// a component. The stand-in container creates every component once, at composition, on the
// composing thread, whatever the value.
namespace JetBrains.Application.Parts
{
  public enum Instantiation
  {
    LegacyDefault,
    DemandAnyThread,
    DemandAnyThreadSafe,
    DemandAnyThreadUnsafe,
    ReadonlyDemandAnyThreadSafe,
    DemandAnySolutionComponent,
    ContainerAsyncAnyThreadSafe,
    ContainerAsyncAnyThreadSkipThemAll,
    ContainerAsyncPrimaryThread,
    ContainerSyncAnyThreadUnsafe,
    ReadNestedOf_ShellLocks,
    ActivateAsServiceDemand,
    ExecutionContextScoped,
    PerElement,
    ProjectModelElement,
    RenderThread,
    ShellComponent,
    SolutionAndShell
  }
}
