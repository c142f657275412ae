// Stand-in for the vendor platform's EndpointsReferenceOccurrence: a reference to a web endpoint that a
// search found, with the part of the endpoint it names.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Features.Web.Navigation.Microservices
{
  public class EndpointsReferenceOccurrence : RangeOccurrence
  {
    public EndpointsReferenceOccurrence(IPsiSourceFile sourceFile, DocumentRange range, EndpointReferenceType referenceType) : base(sourceFile, range)
    {
      ReferenceType = referenceType;
    }

    public EndpointReferenceType ReferenceType { get; }
  }
}
