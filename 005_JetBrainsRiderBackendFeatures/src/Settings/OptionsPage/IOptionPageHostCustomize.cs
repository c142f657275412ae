/*
 * Hook that adjusts an options dialog's automation wrapper, given the dialog and its lifetime.
 */
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage;

public interface IOptionPageHostCustomize
{
  void ProcessOptionsWrapper(
    OptionsDialog dialog,
    OptionsDialogAutomation optionsWrapper,
    Lifetime dialogLifetime
  );
}
