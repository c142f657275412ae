// Stand-in for the vendor platform's DeclaredElementDescriptionStyle: which parts of an element's
// documentation a description shows.
namespace JetBrains.MelbeTra.Feature.Services.Descriptions
{
  public class DeclaredElementDescriptionStyle
  {
    public static readonly DeclaredElementDescriptionStyle SUMMARY_STYLE = new DeclaredElementDescriptionStyle();
  }
}
