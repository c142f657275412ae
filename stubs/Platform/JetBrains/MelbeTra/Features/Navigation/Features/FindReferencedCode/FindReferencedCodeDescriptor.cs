// Stand-in for the vendor platform's FindReferencedCodeDescriptor: the results of a search of referenced code.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Occurrences;

namespace JetBrains.MelbeTra.Features.Navigation.Features.FindReferencedCode
{
  public class FindReferencedCodeDescriptor : SearchDescriptor
  {
    public FindReferencedCodeDescriptor(SearchSymbolReferencedCodeRequest request, ICollection<IOccurrence> results) : base(request, results)
    {
    }
  }
}
