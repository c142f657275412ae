using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Catalogs;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Features.Components;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProtocolExtListeners
{
  /// <summary>
  /// The manager as the shell's component, and the adapters that hand an ext to its listeners.
  /// </summary>
  [ShellComponent]
  public sealed partial class ProtocolExtListenerManager
  {
    /// <summary>The protocol's scheduler does not check the thread that binds here, so the work runs as it is.</summary>
    private void RunWithBindingAllowed(Action action) => action();

    /// <summary>The model's simple name, read from the listener interface that the catalog's type implements.</summary>
    [CanBeNull]
    private static string TryReadModelSimpleName(PartCatalogType pcType, bool isSolutionLevel)
    {
      string interfaceName = (isSolutionLevel ? ourSolutionInterfaceName : ourRootInterfaceName).ToRuntimeString();
      foreach (var iface in pcType.GetImplementedInterfaces())
      {
        if (iface.FullName.GetTypeNameWithoutGenericArgs().ToRuntimeString() != interfaceName)
          continue;
        foreach (var model in iface.GetGenericArguments())
        {
          string fullName = model.FullName.ToRuntimeString();
          return fullName.Substring(fullName.LastIndexOfAny(new[] { '.', '+' }) + 1);
        }
      }
      return null;
    }

    [CanBeNull]
    private Adapter BuildAdapter(Candidate candidate)
    {
      var openInterface = candidate.IsSolutionLevel ? typeof(ISolutionProtocolExtListener<>) : typeof(IRootProtocolExtListener<>);
      var listenerType = candidate.ListenerType.Bind();
      var modelType = listenerType == null ? null : GetListenerModelType(listenerType, openInterface);
      if (modelType == null || (candidate.ModelName != null && modelType.Name != candidate.ModelName))
      {
        LogOnce("adapter:" + candidate.Location, $"Protocol ext listener '{candidate.ListenerType.FullName.ToRuntimeString()}' at '{candidate.Location}' does not implement {openInterface.Name} of '{candidate.ModelName}'");
        return null;
      }

      return new Adapter(listenerType, modelType, candidate.IsSolutionLevel, candidate.Location,
        GetExtensionCreatedMethod(openInterface, modelType), BuildNestedFactory(modelType));
    }

    private void DispatchToListeners(List<Candidate> candidates, RdExtBase ext, SolutionEntry? entry)
    {
      foreach (var candidate in candidates)
      {
        var adapter = candidate.GetOrBuildAdapter(this);
        if (adapter == null || !adapter.ModelType.IsInstanceOfType(ext))
          continue;
        // A solution listener is told only of the exts of a solution that delivers messages.
        if (adapter.IsSolutionLevel && !entry.HasValue)
          continue;

        try
        {
          var listener = adapter.GetListenerInstance(myShellContainer);
          var arguments = adapter.IsSolutionLevel
            ? new object[] { entry.Value.Lifetime, entry.Value.Solution, ext }
            : new object[] { ext.BindLifetime, ext };
          adapter.ExtensionCreatedMethod.Invoke(listener, arguments);
        }
        catch (Exception e)
        {
          myLogger.Error(e, $"Protocol ext listener '{adapter.ListenerType.Name}' failed on '{adapter.Location}'");
        }
      }
    }
  }

  public static class ShellProtocolExtListenerEx
  {
    extension(ShellProtocol protocol)
    {
      /// <summary>The manager of the listeners of the protocol's exts, the shell's component.</summary>
      public ProtocolExtListenerManager ExtListenerManager => JetBrains.MelbeTra.Resources.Shell.Shell.Instance.GetComponent<ProtocolExtListenerManager>();
    }
  }
}
