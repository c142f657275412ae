using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Html;

namespace JetBrains.Rider.Backend.Features.Foldings.Html
{
  /// <summary>
  /// Makes the folding processor of HTML files; the web languages built on HTML derive from it and
  /// make their own.
  /// </summary>
  [Language(typeof(HtmlLanguage))]
  public class HtmlCodeFoldingProcessorFactory : ICodeFoldingProcessorFactory
  {
    public virtual ICodeFoldingProcessor CreateProcessor()
    {
      return new HtmlCodeFoldingProcessor();
    }
  }
}
