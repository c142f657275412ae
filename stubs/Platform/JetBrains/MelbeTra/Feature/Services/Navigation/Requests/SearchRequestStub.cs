// Stand-in for the vendor platform's SearchRequestStub: a search that stands for one already made,
// which cannot run again (it finds nothing).
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Requests
{
  public class SearchRequestStub : SearchRequest
  {
    public SearchRequestStub(ISolution solution, string title)
    {
      Solution = solution;
      Title = title;
    }

    public override string Title { get; }
    public override ISolution Solution { get; }
    public override ICollection<IOccurrence> Search() => new List<IOccurrence>();
  }
}
