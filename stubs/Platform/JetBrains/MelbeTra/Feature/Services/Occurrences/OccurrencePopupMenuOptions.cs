// Stand-in for the vendor platform's OccurrencePopupMenuOptions: the menu of occurrences that a
// gutter mark shows: its title, whether a single enabled item is run at once, how the occurrences
// are shown, and the search that lists them all.
using System;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class OccurrencePopupMenuOptions
  {
    public OccurrencePopupMenuOptions(string caption, bool skipMenuIfSingleEnabled, OccurrencePresentationOptions presentationOptions,
      object groupingOptions, Func<object> searchDescriptorFactory)
    {
      Caption = caption;
      SkipMenuIfSingleEnabled = skipMenuIfSingleEnabled;
      PresentationOptions = presentationOptions;
      SearchDescriptorFactory = searchDescriptorFactory;
    }

    public string Caption { get; }
    public bool SkipMenuIfSingleEnabled { get; }
    public OccurrencePresentationOptions PresentationOptions { get; }
    public Func<object> SearchDescriptorFactory { get; }
  }
}
