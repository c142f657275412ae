// Stand-in for the vendor platform's IContextBoundSettingsStoreLive: a settings store bound to a
// context for as long as a lifetime lasts.
namespace JetBrains.Application.Settings
{
  public interface IContextBoundSettingsStoreLive : IContextBoundSettingsStore
  {
  }
}
