// Stand-in for the vendor platform's IContextBoundSettingsStoreLive: a settings store bound to a
// range for a lifetime, whose reads follow later changes.
namespace JetBrains.Application.Settings
{
  public interface IContextBoundSettingsStoreLive : IContextBoundSettingsStore
  {
  }
}
