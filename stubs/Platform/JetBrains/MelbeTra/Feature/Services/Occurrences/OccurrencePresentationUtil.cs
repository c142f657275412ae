// Stand-in for the vendor platform's OccurrencePresentationUtil: the icon an occurrence shows with (a
// host: the code model's stand-in gives its elements no icons, so every occurrence shows the empty one).
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public static class OccurrencePresentationUtil
  {
    public static PresentableItemImage GetIcon(IOccurrence occurrence, OccurrencePresentationOptions options, ISolution solution) =>
      new PresentableItemImage(PsiServicesThemedIcons.Empty.Id);
  }
}
