// Stand-in for the vendor platform's monitor of XAML markup errors: a document's markup has errors
// where its text is no well-formed XML (the stand-in has no XAML language to check more).
using System.Xml;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.Xaml.DocumentErrors
{
  [SolutionComponent]
  public class MarkupErrorsMonitor : IMarkupErrorsMonitor
  {
    public void StartMonitor(Lifetime lifetime, IDocument document)
    {
    }

    public MarkupErrorsState GetState(IDocument document)
    {
      try
      {
        new XmlDocument().LoadXml(document.GetText());
        return new MarkupErrorsState(false);
      }
      catch (XmlException)
      {
        return new MarkupErrorsState(true);
      }
    }
  }
}
