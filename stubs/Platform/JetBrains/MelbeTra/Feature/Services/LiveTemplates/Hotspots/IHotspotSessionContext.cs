// Stand-in for the vendor platform's IHotspotSessionContext: where a hotspot session runs: its solution, documents and lookups.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Lookup;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public interface IHotspotSessionContext
  {
    ISolution Solution { get; }
    DocumentOffset StartOffset { get; }
    IReadOnlyCollection<IDocument> Documents { get; }
    ILookupItemsOwner LookupItemsOwner { get; }
    ILookupResolveContext LookupResolveContext { get; }
    bool IsTextControlAllowed { get; }
    string SessionName { get; }
    PropertyBag Properties { get; }
    void EnsureDocumentIsUsed(IDocument document);
  }
}
