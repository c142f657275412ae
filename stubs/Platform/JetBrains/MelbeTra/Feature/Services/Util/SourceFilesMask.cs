// Stand-in for the vendor platform's SourceFilesMask: which of a document's code-model files a lookup reads (the default: all).
namespace JetBrains.MelbeTra.Feature.Services.Util
{
  public enum SourceFilesMask
  {
    ALL_FILES
  }
}
