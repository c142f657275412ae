/*
 * Sets a XAML default for cleanup profiles of the ForCleanupCode kind: removal of redundant
 * namespace aliases is switched on. Other profile kinds keep whatever settings they already have.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Xaml;

namespace JetBrains.Rider.Backend.Features.Intentions.CodeCleanup
{
  [Language(typeof(XamlLanguage), Instantiation.DemandAnyThreadSafe)]
  [ZoneMarker(typeof(ILanguageXamlZone))]
  internal sealed class XamlCodeCleanupProfileCustomizer : CodeCleanupProfileCustomizerBase
  {
    public override void SetDefaultSetting(CodeCleanupProfile profile, CustomProfileKind kind)
    {
      if (kind == CustomProfileKind.ForCleanupCode)
        profile.SetSetting(JetBrains.MelbeTra.Daemon.Xaml.CodeCleanup.XamlRemoveRedundantCodeCleanupModule.REMOVE_REDUNDANT_NAMESPACE_ALIAS, true);
    }
  }
}
