// Stand-in for the vendor platform's IEndpointsTreeNode: a node of a tree of endpoints' path segments.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider
{
  public interface IEndpointsTreeNode
  {
    /// <summary>The endpoints of this node and of the nodes below it.</summary>
    IEnumerable<IEndpoint> GetAllEndpoints();
    /// <summary>The nodes below this one that the given path, relative to it, leads to.</summary>
    IEnumerable<IEndpointsTreeNode> FindMatchedNodes(UrlPath path, UrlPathMatchingMode mode);
  }
}
