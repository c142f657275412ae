// Stand-in for the vendor platform's IContextBoundSettingsStoreImplementation: the settings store
// of a context as the platform's own services (the settings migrations among them) use it.
namespace JetBrains.Application.Settings
{
  public interface IContextBoundSettingsStoreImplementation : IContextBoundSettingsStore
  {
  }
}
