// Stand-in for the vendor platform's IConfigurableLogEventListener: a listener of the log
// configuration, with the layout of its lines and its filters.
using System.Collections.Generic;

namespace JetBrains.Util.Logging
{
  public interface IConfigurableLogEventListener : ILogEventListener
  {
    string Layout { get; set; }
    IReadOnlyList<IFilter> Filters { get; set; }
  }
}
