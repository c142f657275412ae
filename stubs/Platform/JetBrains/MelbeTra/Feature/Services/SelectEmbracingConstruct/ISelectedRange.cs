// Stand-in for the vendor platform's ISelectedRange: a construct's range, and the construct around it.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.SelectEmbracingConstruct
{
  public interface ISelectedRange
  {
    DocumentRange Range { get; }
    ISelectedRange Parent { get; }
  }
}
