// Stand-in for the vendor platform's UrlSegmentCodeCompletionContext: the completion of a segment of a URL's
// path in a string of the code.
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion
{
  public class UrlSegmentCodeCompletionContext : ISpecificCodeCompletionContext
  {
    public UrlSegmentCodeCompletionContext(CodeCompletionContext basicContext, UrlPath urlPath, UrlSegmentPartSource currentSegmentPartSource)
    {
      BasicContext = basicContext;
      UrlPath = urlPath;
      CurrentSegmentPartSource = currentSegmentPartSource;
    }

    public CodeCompletionContext BasicContext { get; }
    /// <summary>The path before the segment that is completed.</summary>
    public UrlPath UrlPath { get; }
    public UrlSegmentPartSource CurrentSegmentPartSource { get; }
  }
}
