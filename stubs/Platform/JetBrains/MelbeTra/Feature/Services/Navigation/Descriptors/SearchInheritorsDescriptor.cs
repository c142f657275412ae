// Stand-in for the vendor platform's SearchInheritorsDescriptor: the results of a search for
// inheritors, as the IDE lists them.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors
{
  public class SearchInheritorsDescriptor
  {
    public SearchInheritorsDescriptor(SearchRequest request, ICollection<IOccurrence> occurrences)
    {
      Request = request;
      Occurrences = occurrences;
    }

    public SearchRequest Request { get; }
    public ICollection<IOccurrence> Occurrences { get; }
  }
}
