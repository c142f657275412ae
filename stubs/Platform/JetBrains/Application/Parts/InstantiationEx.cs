// Stand-in for the vendor platform's InstantiationEx: named Instantiation values.
namespace JetBrains.Application.Parts
{
  public static class InstantiationEx
  {
    public const Instantiation LegacyDefault = Instantiation.LegacyDefault;
    public const Instantiation DemandAnyThreadSafe = Instantiation.DemandAnyThreadSafe;
    public const Instantiation WorkspaceApp = Instantiation.DemandAnyThreadSafe;
    public const Instantiation PrimaryComponent = Instantiation.ContainerAsyncPrimaryThread;
    public const Instantiation LegacySolutionComponent = Instantiation.DemandAnySolutionComponent;
    /// <summary>A component that only the components of its own part ask for, made when first asked.</summary>
    public const Instantiation PrivateComponent = Instantiation.DemandAnyThreadSafe;
  }
}
