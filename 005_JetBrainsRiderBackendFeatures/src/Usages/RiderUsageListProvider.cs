/*
 * Solution component that builds usage list objects for find-usages and show-usages, passing each
 * one its solution, icon host and popup context. ConvertOccurrences fills a find-usages list with
 * the given occurrences in a single batch and returns only its model. ConvertUsageList returns an
 * empty list object that the caller fills.
 */
using System.Collections.Generic;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Tree;

namespace JetBrains.Rider.Backend.Features.Usages
{
  [SolutionComponent]
  public class RiderUsageListProvider : RiderUsageListProviderBase
  {
    private readonly ISolution mySolution;
    private readonly IconHost myIconHost;
    private readonly IMainWindowPopupWindowContext myMainWindowPopupWindowContext;

    public RiderUsageListProvider(ISolution solution, IconHost iconHost, IMainWindowPopupWindowContext mainWindowPopupWindowContext) : base(solution)
    {
      mySolution = solution;
      myIconHost = iconHost;
      myMainWindowPopupWindowContext = mainWindowPopupWindowContext;
    }

    public override RdUsageList ConvertOccurrences(Lifetime lifetime, IReadOnlyList<IOccurrence> occurrences,
      IOccurrenceBrowserDescriptor descriptor)
    {
      // The list object is not kept; its model subscriptions stay alive for the given lifetime.
      var usageList = new RiderFindUsageList(lifetime, mySolution, myIconHost, myMainWindowPopupWindowContext, descriptor);
      usageList.Initialize(occurrences);
      return usageList.Model;
    }

    public virtual RiderUsageList ConvertUsageList(Lifetime lifetime, IOccurrenceBrowserDescriptor descriptor,
      bool showUsages)
    {
      // false gives a find-usages list and true a show-usages list; neither is initialized with
      // occurrences here.
      if (!showUsages)
      {
        return new RiderFindUsageList(lifetime, mySolution, myIconHost, myMainWindowPopupWindowContext, descriptor);
      }

      return new RiderShowUsagesList(lifetime, mySolution, myIconHost, myMainWindowPopupWindowContext, descriptor);
    }

    public virtual RiderUsageTargetList ConvertUsageTargetList(Lifetime lifetime, SearchDescriptor descriptor)
    {
      return new RiderUsageTargetList(lifetime, myIconHost, descriptor, myMainWindowPopupWindowContext);
    }
  }
}
