// Stand-in for the vendor platform's RoslynOpenDocumentsProvider: the documents open in the IDE, by
// path, with their text, that the analyzer worker is told of.
using System;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;

namespace JetBrains.Roslyn.Host.Integration.Documents
{
  public abstract class RoslynOpenDocumentsProvider
  {
    public abstract void ViewDocuments(Lifetime lifetime, Action<Lifetime, string, IDocument> viewAction);
    public abstract string GetText(IDocument document);
  }
}
