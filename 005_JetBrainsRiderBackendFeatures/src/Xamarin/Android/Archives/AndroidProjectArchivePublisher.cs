using JetBrains.Application;
using JetBrains.IDE.UI;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.Archives;
using JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  [ShellComponent]
  public class AndroidProjectArchivePublisher : IProjectArchivePublisher
  {
    private readonly IconHostBase myIconHost;
    private readonly IDialogHost myDialogHost;

    public AndroidProjectArchivePublisher(IconHostBase iconHost, IDialogHost dialogHost)
    {
      myIconHost = iconHost;
      myDialogHost = dialogHost;
    }

    public bool IsApplicable(IProjectArchive project)
    {
      // Only archives produced by the Android loader get this publisher.
      return project is AndroidProjectArchive;
    }

    public XamarinDialogPage CreatePublishPage(IProjectArchive archive, ISolution solution)
    {
      // The signing page comes first; it hands on to the page that publishes the archive.
      return new AndroidSignForPublishSettingsPage((AndroidProjectArchive) archive, solution, myIconHost, myDialogHost);
    }
  }
}
