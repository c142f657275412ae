// Stand-in for the vendor platform's ICodeFoldingProcessorFactory: a language's maker of folding processors (a [Language] service).

namespace JetBrains.MelbeTra.Daemon.CodeFolding
{
  public interface ICodeFoldingProcessorFactory
  {
    ICodeFoldingProcessor CreateProcessor();
  }
}
