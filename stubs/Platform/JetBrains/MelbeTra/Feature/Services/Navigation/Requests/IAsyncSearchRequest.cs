// Stand-in for the vendor platform's IAsyncSearchRequest: a search that can run in the background,
// telling when it is done or failed.
using System;
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi.Search;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Requests
{
  public interface IAsyncSearchRequest
  {
    bool IsAsyncSupported { get; }
    IAsyncSearchResult SearchAsync(IProgressIndicator indicator, IFinder finder, Action<ICollection<IOccurrence>> onFinished, Action<string> onError);
  }
}
