// Stand-in for the vendor platform's IEndpointsProvider: the web endpoints that one kind of code model
// finds in the solution, as trees of their paths' segments. The code model of the platform that
// implements it is a host here.
using System.Collections.Generic;
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider
{
  public interface IEndpointsProvider
  {
    string Name { get; }
    EndpointsProviderType Type { get; }
    /// <summary>False while the provider's endpoints are being worked out again.</summary>
    IProperty<bool> IsUpToDate { get; }
    IEnumerable<IEndpointsTreeNode> GetEndpointsTreeRoots();
  }
}
