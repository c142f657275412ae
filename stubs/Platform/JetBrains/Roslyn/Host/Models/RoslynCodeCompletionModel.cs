// Stand-in for the analyzer worker's protocol model of completion: the call that answers a completion's items.
using System.Collections.Generic;
using JetBrains.Rd.Tasks;

namespace JetBrains.Roslyn.Host.Models
{
  public class RoslynCodeCompletionModel
  {
    public RoslynCodeCompletionModel(IRdCall<RdRoslynCodeCompletionArgs, List<RdRoslynCodeCompletionItem>> getCompletionItems) =>
      GetCompletionItems = getCompletionItems;

    public IRdCall<RdRoslynCodeCompletionArgs, List<RdRoslynCodeCompletionItem>> GetCompletionItems { get; }
  }
}
