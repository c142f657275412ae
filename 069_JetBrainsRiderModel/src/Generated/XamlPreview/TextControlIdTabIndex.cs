using JetBrains.Rider.Model;

namespace JetBrains.Rider.XamlPreviewer.Model
{
  /// <summary>
  /// The preview's sessions key the zoom of each editor by its tab index, which the built editor id
  /// holds as its number among the editors of the document.
  /// </summary>
  public static class TextControlIdTabIndex
  {
    extension(TextControlId id)
    {
      public int TabIndex => id.Number;
    }
  }
}
