// Stand-in for the vendor platform's AspNetHttpEndpoint: an endpoint of an MVC controller's action.
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetHttpEndpoints
{
  public abstract class AspNetHttpEndpoint : IEndpoint
  {
    /// <summary>The controller's action method, if the endpoint has one.</summary>
    [CanBeNull] public abstract IMethod ActionMethod { get; }
    public abstract IPsiModule PsiModule { get; }
    public abstract UrlPath BuildUrlPath();
    public abstract IReadOnlyList<HttpVerb> GetVerbs();
    public abstract IconId GetIcon();
    public abstract string GetSourceText();
    public abstract IEnumerable<IEndpointQueryParameter> GetQueryParameters();
    public abstract IEnumerable<IOccurrence> BuildSegmentDeclarationOccurrences(int segmentIndex);
  }
}
