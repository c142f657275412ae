// Stand-in for the vendor platform's CompleteData: the completion item that the IDE's user chose, to insert in an editor.
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.RdBackend.Common.Features.Completion
{
  public class CompleteData
  {
    public CompleteData(ILookupItem item) { Item = item; }
    public ILookupItem Item { get; }
  }
}
