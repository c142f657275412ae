// Stand-in for the vendor platform's source of a URL's segment: the literal of the code that holds it.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion
{
  public class UrlSegmentPartSource
  {
    public UrlSegmentPartSource(ITreeNode literal) { Literal = literal; }

    /// <summary>The string literal that holds the segment.</summary>
    public ITreeNode Literal { get; }
  }
}
