// Stand-in for the vendor platform's SearchDescriptor: the results of a search as a browser shows
// them: the occurrences found (added while the search runs, cleared when it runs again), the search's
// request and title, whether it is still running, the data put on it and the lifetime it lives in.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Tree;
using JetBrains.Util;
using JetBrains.Util.Concurrency;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors
{
  public abstract class SearchDescriptor : TreeModelBrowserDescriptorBase, ISimpleOccurrenceBrowserDescriptor, IAsyncOccurrenceBrowserDescriptor
  {
    protected SearchDescriptor(SearchRequest request, ICollection<IOccurrence> results)
    {
      Request = request;
      Title = new Property<string>("SearchDescriptor.Title", request.Title);
      Presenter = new OccurrenceBrowserPresenter(request.Solution);
      foreach (var occurrence in results ?? Enumerable.Empty<IOccurrence>()) BindableItems.Add(occurrence);
    }

    public SearchRequest Request { get; }
    public IProperty<string> Title { get; }
    public IUserDataHolder UserDataHolder { get; } = new UserDataHolder();
    public LifetimeDefinition LifetimeDefinition { get; } = new LifetimeDefinition();
    public UpgradableReadWriteLock RwLock { get; } = new UpgradableReadWriteLock();
    public ObservableCollection<object> BindableItems { get; } = new ObservableCollection<object>();
    public IProperty<bool> IsUpdatingContent { get; } = new Property<bool>("SearchDescriptor.IsUpdatingContent", false);
    public ISignal<bool> StopSignal { get; } = new Signal<bool>();

    /// <summary>What was searched for, as the browser lists it.</summary>
    public virtual IEnumerable<object> SearchTargetOccurrences => Enumerable.Empty<object>();

    public void Clear()
    {
      using (RwLock.WriteLock.Using()) BindableItems.Clear();
    }

    /// <summary>Runs the search again: the results are cleared and those found added.</summary>
    public void Search()
    {
      IsUpdatingContent.Value = true;
      Clear();
      var found = Request.Search();
      using (RwLock.WriteLock.Using())
        foreach (var occurrence in found) BindableItems.Add(occurrence);
      IsUpdatingContent.Value = false;
    }

    public bool Navigate(TreeModelNode node, PopupWindowContextSource windowContext, bool transferFocus, TabOptions tabOptions) =>
      node.DataValue is IOccurrence occurrence && occurrence.Navigate(Request.Solution, windowContext, transferFocus, tabOptions);
  }
}
