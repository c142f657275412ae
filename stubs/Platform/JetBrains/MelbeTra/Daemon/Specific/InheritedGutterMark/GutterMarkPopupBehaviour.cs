// Stand-in for the vendor platform's GutterMarkPopupBehaviour: the menu of occurrences that an
// inheritance gutter mark shows.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Daemon.Specific.InheritedGutterMark
{
  public abstract class GutterMarkPopupBehaviour
  {
    public abstract OccurrencePopupMenuOptions GetPopupMenuOptions(IconId iconId, SearchRequest searchRequest, ICollection<IOccurrence> occurrences, bool skipMenuIfSingleEnabled);
  }
}
