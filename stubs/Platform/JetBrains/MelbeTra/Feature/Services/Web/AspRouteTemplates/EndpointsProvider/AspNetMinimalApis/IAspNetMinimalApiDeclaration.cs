// Stand-in for the vendor platform's declaration of a minimal API's endpoint.
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetMinimalApis
{
  public interface IAspNetMinimalApiDeclaration
  {
    /// <summary>The call that maps the endpoint.</summary>
    [CanBeNull] ITreeNode DeclarationNode { get; }
  }
}
