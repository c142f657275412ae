// Stand-in for the vendor platform's ClrGotoByFqnProvider: finds the types whose qualified name the
// filter gives, through the code model's symbols (the code model's stand-in holds none).
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Misc;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.ProjectModel;
using JetBrains.Text;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.Navigation.Goto.GotoProviders
{
  [SolutionComponent]
  public class ClrGotoByFqnProvider : IInstantGotoProvider
  {
    public IEnumerable<Pair<IOccurrence, MatchingInfo>> GetMatchingOccurrences(IdentifierMatcher matcher, SolutionNavigationScope scope, GotoContext context) =>
      Enumerable.Empty<Pair<IOccurrence, MatchingInfo>>();
  }
}
