// Stand-in for the vendor platform's IMarkupErrorsMonitor: the markup errors of the XAML documents it follows.
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Daemon.Xaml.DocumentErrors
{
  public interface IMarkupErrorsMonitor
  {
    void StartMonitor(Lifetime lifetime, IDocument document);
    MarkupErrorsState GetState(IDocument document);
  }
}
