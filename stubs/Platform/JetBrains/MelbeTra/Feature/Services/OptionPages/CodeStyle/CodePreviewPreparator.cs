// Stand-in for the vendor platform's CodePreviewPreparator: prepares the document of a code style
// entry's preview for a language (the languages' preparators are the code model's, none here).
namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle
{
  public abstract class CodePreviewPreparator
  {
  }
}
