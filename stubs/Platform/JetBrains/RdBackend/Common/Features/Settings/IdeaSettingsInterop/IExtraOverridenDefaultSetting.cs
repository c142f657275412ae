// Stand-in for the vendor platform's IExtraOverridenDefaultSetting: defaults that a product puts
// over the platform's own.
using JetBrains.Application.Settings;

namespace JetBrains.RdBackend.Common.Features.Settings.IdeaSettingsInterop
{
  public interface IExtraOverridenDefaultSetting
  {
    void SetExtraValues(IContextBoundSettingsStore contextBoundSettingsStore);
  }
}
