// Stand-in for the vendor platform's ISecondaryRangeTranslator: maps ranges of code generated from a
// file (a Razor page's C#) back to the file.
namespace JetBrains.MelbeTra.Psi.Files
{
  public interface ISecondaryRangeTranslator
  {
    /// <summary>The range of the original file that a range of the generated code comes from (invalid when none).</summary>
    TreeTextRange GeneratedToOriginal(TreeTextRange generatedRange, bool includeBorders);
  }
}
