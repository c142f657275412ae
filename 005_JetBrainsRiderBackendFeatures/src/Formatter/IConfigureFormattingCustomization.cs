/*
 * Customization hooks for the configure-formatting dialog. One processes an options transaction
 * against the dialog model; the other picks a settings layer to save to and may return null.
 */
using JetBrains.Annotations;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Intentions.Formatting;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Formatter;

public interface IConfigureFormattingCustomization
{
  void ProcessOptionsWrapper(Lifetime lifetimeDefinitionLifetime, OptionsDialog.OptionsTransaction optionsTransaction, ConfigureFormattingRdModel dialog);
  [CanBeNull]
  UserFriendlySettingsLayerAutomation FindDefaultSettingLayerToSave(LifetimeDefinition lifetimeDefinition, ConfigureFormatViewModel viewMode, ConfigureFormattingRdModel dialog);
}
