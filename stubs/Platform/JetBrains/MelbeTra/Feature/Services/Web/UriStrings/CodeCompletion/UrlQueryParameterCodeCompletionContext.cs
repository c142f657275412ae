// Stand-in for the vendor platform's UrlQueryParameterCodeCompletionContext: the completion of a query
// parameter of a URL in a string of the code.
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion
{
  public class UrlQueryParameterCodeCompletionContext : ISpecificCodeCompletionContext
  {
    public UrlQueryParameterCodeCompletionContext(CodeCompletionContext basicContext, UrlPath urlPath)
    {
      BasicContext = basicContext;
      UrlPath = urlPath;
    }

    public CodeCompletionContext BasicContext { get; }
    /// <summary>The path whose query parameter is completed.</summary>
    public UrlPath UrlPath { get; }
  }
}
