using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.Archives.Pages;
using JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Archives
{
  /// <summary>
  /// The publish page of an Xcode archive: the archive as the archives list shows it. No exporter of
  /// Xcode archives is in the program, so the page offers no publishing, only the way back.
  /// </summary>
  public class XCodeSettingsPageBase : XamarinDialogPage
  {
    [NotNull] private readonly XCodeProjectArchive myArchive;

    public XCodeSettingsPageBase([NotNull] XCodeProjectArchive archive, [NotNull] ISolution solution) : base(solution.Locks)
    {
      myArchive = archive;
    }

    public override void Initialize(Lifetime pageLifetime, Lifetime dialogLifetime, DialogWindowAsyncEvents dialog,
      bool hasPreviousPages)
    {
      base.Initialize(pageLifetime, dialogLifetime, dialog, hasPreviousPages);
      ContinueButtonEnabled.Value = false;
      BackButtonVisibility.Value = hasPreviousPages;
    }

    public override BeControl GetPageContents()
    {
      return ArchivesBeControlsFactory.CreateArchiveControls(PageLifetime, myArchive);
    }

    public override async Task<PageResult> ProcessPageFlowAsync()
    {
      while (await WaitForUserActionAsync() != DialogEventType.BackButtonClicked)
      {
      }

      return PageResult.NavigateBack;
    }
  }
}
