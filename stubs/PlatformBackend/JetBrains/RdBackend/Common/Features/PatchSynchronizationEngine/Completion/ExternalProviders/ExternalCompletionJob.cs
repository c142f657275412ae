// Stand-in for the vendor platform's job of an external completion provider: its items' task, and
// whether a pass of the session took them.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Completion.ExternalProviders
{
  public class ExternalCompletionJob
  {
    public ExternalCompletionJob(Task<List<ILookupItem>> task) => Task = new ExternalCompletionTask(task);

    public ExternalCompletionTask Task { get; }
    public bool IsConsumed { get; set; }
  }
}
