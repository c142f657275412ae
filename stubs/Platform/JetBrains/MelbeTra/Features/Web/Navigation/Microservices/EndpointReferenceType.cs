// Stand-in for the vendor platform's EndpointReferenceType: what part of a web endpoint a reference names.
namespace JetBrains.MelbeTra.Features.Web.Navigation.Microservices
{
  public enum EndpointReferenceType
  {
    UrlSegmentReference,
    QueryParameterReference
  }
}
