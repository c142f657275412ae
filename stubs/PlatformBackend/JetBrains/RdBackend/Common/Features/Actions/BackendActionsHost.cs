// Stand-in for the vendor platform's host of the actions that the IDE runs in the backend: an action, by its id (its type's name where its attribute names none), is updated and executed in the data context that the IDE gives; the answer says whether it ran.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Application.Components;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Actions
{
  [SolutionComponent]
  public class BackendActionsHost
  {
    private readonly ISolution mySolution;
    private readonly RiderDataContextFactory myDataContexts;

    public BackendActionsHost(Lifetime lifetime, ISolution solution, RiderDataContextFactory dataContexts)
    {
      mySolution = solution;
      myDataContexts = dataContexts;
      solution.GetProtocolSolution().GetRdBackendActionsModel().ExecuteAction.SetSync(Execute);
    }

    private bool Execute(Lifetime lifetime, RdExecuteActionArgs args)
    {
      var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types)
        .FirstOrDefault(t => typeof(IExecutableAction).IsAssignableFrom(t) && !t.IsAbstract
                             && t.GetCustomAttribute<ActionAttribute>() is { } attribute && (attribute.ActionId ?? t.Name) == args.ActionId);
      if (type == null) return false;
      var action = (IExecutableAction)((ComponentContainer)((SolutionElement)mySolution).Container).CreateInstance(type);
      var context = myDataContexts.CreateDataContextFrom(lifetime, args.Context);
      if (!action.Update(context, new ActionPresentation(), () => false)) return false;
      action.Execute(context, () => { });
      return true;
    }

    private static IEnumerable<Type> Types(Assembly assembly)
    {
      try
      {
        return assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException e)
      {
        return e.Types.Where(t => t != null);
      }
    }
  }
}
