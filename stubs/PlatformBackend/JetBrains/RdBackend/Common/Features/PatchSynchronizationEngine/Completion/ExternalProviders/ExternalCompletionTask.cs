// Stand-in for the vendor platform's task of an external completion provider's items.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Completion.ExternalProviders
{
  public sealed class ExternalCompletionTask
  {
    private readonly Task<List<ILookupItem>> myTask;

    public ExternalCompletionTask(Task<List<ILookupItem>> task) => myTask = task;

    public bool IsCompletedSuccessfully() => myTask.IsCompletedSuccessfully;
    public List<ILookupItem> Result => myTask.Result;

    public static implicit operator Task(ExternalCompletionTask task) => task.myTask;
  }
}
