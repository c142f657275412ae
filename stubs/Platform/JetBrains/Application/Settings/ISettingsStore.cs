// Stand-in for the vendor platform's ISettingsStore: the settings of the application.
namespace JetBrains.Application.Settings
{
  public interface ISettingsStore
  {
    IContextBoundSettingsStore BindToContextTransient(ContextRange range);
  }
}
