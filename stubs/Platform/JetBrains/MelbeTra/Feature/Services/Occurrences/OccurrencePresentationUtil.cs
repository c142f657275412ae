// Stand-in for the vendor platform's OccurrencePresentationUtil: the icon an occurrence shows with (a
// host: the code model's stand-in gives its elements no icons, so every occurrence shows the empty one).
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public static class OccurrencePresentationUtil
  {
    /// <summary>What separates an occurrence's container from its text.</summary>
    public const string TextContainerDelimiter = ": ";

    /// <summary>The text of the occurrence's line, without the space around it.</summary>
    public static JetBrains.UI.RichText.RichText GetCroppedRichText(IHaveDocumentRangeOccurrence occurrence) =>
      new JetBrains.UI.RichText.RichText((occurrence.Line ?? "").Trim());

    public static PresentableItemImage GetIcon(IOccurrence occurrence, OccurrencePresentationOptions options, ISolution solution) =>
      new PresentableItemImage(PsiServicesThemedIcons.Empty.Id);
  }
}
