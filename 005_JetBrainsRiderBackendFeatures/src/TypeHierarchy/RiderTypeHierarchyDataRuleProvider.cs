/*
 * Collects data rules for protocol data constants from every registered type hierarchy host. Hosts
 * register themselves with a lifetime, and GetDataRules concatenates the rules that each host
 * returns for the requested constant.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.TypeHierarchy
{
  [ShellComponent]
  public class RiderTypeHierarchyDataRuleProvider : IRdDataRuleProvider
  {
    public void RegisterHost(Lifetime lifetime, RiderTypeHierarchyHost host)
    {
      myRegisteredHosts.Add(lifetime, host);
    }

    public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
    {
      // The query is deferred, so it reads the host list at enumeration time. When no hosts are
      // registered, the result is empty.
      return myRegisteredHosts.SelectMany(host => host.GetDataRules(constant));
    }

    private readonly List<RiderTypeHierarchyHost> myRegisteredHosts = new List<RiderTypeHierarchyHost>();
  }
}
