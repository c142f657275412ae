// Stand-in for the vendor platform's IEndpoint: a web endpoint that the code declares.
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider
{
  public interface IEndpoint
  {
    IPsiModule PsiModule { get; }
    [CanBeNull] UrlPath BuildUrlPath();
    IReadOnlyList<HttpVerb> GetVerbs();
    IconId GetIcon();
    string GetSourceText();
    IEnumerable<IEndpointQueryParameter> GetQueryParameters();
    /// <summary>Where the path's segment at the given index (counted from 1) is declared.</summary>
    IEnumerable<IOccurrence> BuildSegmentDeclarationOccurrences(int segmentIndex);
  }
}
