// Stand-in for the vendor platform's options page of the code cleanup's profiles: the view model of the profiles.
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels.Options
{
  [OptionsPage(PID, "Code Cleanup", null)]
  public class CodeCleanupOptionsPageViewModel : IOptionsPage
  {
    public const string PID = "CodeCleanupOptionsPage";

    public CodeCleanupOptionsPageViewModel(Lifetime lifetime, CodeCleanupSettingsComponent settingsComponent, CleanupToolViewModelFactory factory)
    {
      ToolViewModel = new CleanupToolViewModel(lifetime, settingsComponent, factory);
    }

    public CleanupToolViewModel ToolViewModel { get; }

    public bool OnOk() => true;
  }
}
