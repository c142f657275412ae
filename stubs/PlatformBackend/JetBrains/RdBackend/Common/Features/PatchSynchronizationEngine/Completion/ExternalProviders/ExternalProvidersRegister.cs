// Stand-in for the vendor platform's ExternalProvidersRegister: starts every external completion provider
// of the solution as a session opens, and hands the jobs to the session's providers under its key.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Completion.ExternalProviders
{
  [SolutionComponent]
  public class ExternalProvidersRegister
  {
    public static readonly DataConstant<List<ExternalCompletionJob>> CompletionsTaskKey = new DataConstant<List<ExternalCompletionJob>>("ExternalCompletionsTasks");

    private readonly IEnumerable<IExternalCompletionProvider> myProviders;

    public ExternalProvidersRegister(IEnumerable<IExternalCompletionProvider> providers) => myProviders = providers;

    public List<ExternalCompletionJob> StartProviders(ITextControl textControl, CodeCompletionParameters parameters, Lifetime lifetime) =>
      myProviders.Select(provider => new ExternalCompletionJob(provider.StartCalculatingItemsAsync(textControl, parameters, lifetime))).ToList();
  }
}
