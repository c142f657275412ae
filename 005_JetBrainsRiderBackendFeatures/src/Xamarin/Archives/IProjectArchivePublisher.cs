/*
 * IsApplicable tells whether this publisher handles a given archive; CreatePublishPage builds the
 * dialog page for publishing that archive within a solution.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives
{
  public interface IProjectArchivePublisher
  {
    bool IsApplicable([NotNull] IProjectArchive project);

    [NotNull]
    XamarinDialogPage CreatePublishPage([NotNull] IProjectArchive archive, [NotNull] ISolution solution);
  }
}
