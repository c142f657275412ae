/*
 * Creates a new XML folding processor on each call; subclasses may override CreateProcessor.
 */
using JetBrains.MelbeTra.Daemon.CodeFolding;

namespace JetBrains.Rider.Backend.Features.Foldings.Xml
{
  public class XmlCodeFoldingProcessorFactory : ICodeFoldingProcessorFactory
  {
    public virtual ICodeFoldingProcessor CreateProcessor()
    {
      return new XmlCodeFoldingProcessor();
    }
  }
}
