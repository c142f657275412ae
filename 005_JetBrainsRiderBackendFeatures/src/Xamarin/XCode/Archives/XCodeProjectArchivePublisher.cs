/*
 * Claims only XCodeProjectArchive instances and builds their publish dialog page.
 * CreatePublishPage casts without checking, so callers must call IsApplicable first; any other
 * archive type throws InvalidCastException.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.Archives;
using JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Archives
{
  [ShellComponent]
  public class XCodeProjectArchivePublisher : IProjectArchivePublisher
  {
    public bool IsApplicable(IProjectArchive project)
    {
      return project is XCodeProjectArchive;
    }
    
    public XamarinDialogPage CreatePublishPage(IProjectArchive archive, ISolution solution)
    {
      return new XCodeSettingsPageBase((XCodeProjectArchive) archive, solution);
    }
  }
}
