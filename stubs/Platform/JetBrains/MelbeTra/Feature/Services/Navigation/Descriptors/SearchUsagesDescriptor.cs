// Stand-in for the vendor platform's SearchUsagesDescriptor: the results of a search for the usages
// of elements, with the elements searched for.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors
{
  public class SearchUsagesDescriptor : SearchDescriptor
  {
    public SearchUsagesDescriptor(SearchRequest request, ICollection<IOccurrence> results, IReadOnlyList<IDeclaredElementEnvoy> searchTargets)
      : base(request, results)
    {
      SearchTargets = searchTargets;
    }

    /// <summary>The descriptor of a search of usages whose targets are its request's.</summary>
    public SearchUsagesDescriptor(SearchRequest request, ICollection<IOccurrence> results)
      : this(request, results, (request as SearchDeclaredElementUsagesRequest)?.SearchTargets ?? new IDeclaredElementEnvoy[0])
    {
    }

    public IReadOnlyList<IDeclaredElementEnvoy> SearchTargets { get; }

    public override IEnumerable<object> SearchTargetOccurrences =>
      SearchTargets.Select(target => target.GetValidDeclaredElement()).Where(element => element != null)
        .Select(element => new DeclaredElementOccurrence(element));
  }
}
