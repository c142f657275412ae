// Stand-in for the vendor platform's RiderHighlighterModelProducer: the protocol's model of a
// highlighter of a document, by the creator of the highest priority that accepts it, at the
// document's version; none for a highlighter that a suppressor holds back or no creator accepts.
using System.Collections.Generic;
using System.Linq;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public class RiderHighlighterModelProducer
  {
    private readonly ILogger myLogger;
    private readonly IReadOnlyList<IRiderHighlighterModelCreator> myCreators;
    private readonly IReadOnlyList<IRiderHighlighterSuppressor> mySuppressors;
    private readonly IProtocolDocumentSynchronizer mySynchronizer;

    public RiderHighlighterModelProducer(ILogger logger, IReadOnlyList<IRiderHighlighterModelCreator> creators,
      IEnumerable<IRiderHighlighterSuppressor> suppressors, IProtocolDocumentSynchronizer synchronizer)
    {
      myLogger = logger;
      myCreators = creators;
      mySuppressors = suppressors.ToList();
      mySynchronizer = synchronizer;
    }

    public HighlighterModel CreateModel(IHighlighter highlighter)
    {
      if (mySuppressors.Any(suppressor => suppressor.IsSuppressed(highlighter))) return null;
      var creator = myCreators.FirstOrDefault(c => c.Accept(highlighter));
      if (creator == null)
      {
        myLogger.Verbose($"No model for the highlighter {highlighter}");
        return null;
      }
      return creator.CreateModel(highlighter.Id, new RdDocumentVersion(mySynchronizer.DocumentModel.Text.Version), highlighter, 0);
    }
  }
}
