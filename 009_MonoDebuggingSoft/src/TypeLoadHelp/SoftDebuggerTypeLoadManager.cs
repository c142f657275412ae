using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugger.Soft;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Soft.Utils;

namespace Mono.Debugging.Soft.TypeLoadHelp
{
  /// <summary>
  /// Keeps the virtual machine's type-load request: the runtime reports the loads of only the types
  /// that break events may bind to (those from their source files and of their type names), which
  /// spares reporting every type the debuggee loads. Filters only widen: each update adds to them.
  /// </summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftDebuggerTypeLoadManager
  {
    private readonly object myLock = new();
    private readonly SoftDebuggerSession mySession;
    private readonly SortedSet<string> mySourceFiles = new();
    private readonly SortedSet<string> myTypeNames = new();
    private TypeLoadEventRequest myRequest;

    public SoftDebuggerTypeLoadManager(SoftDebuggerSession session) => mySession = session;

    [NotNull]
    public TypeLoadFilterBuilder CreateFilterBuilder() => new();

    /// <summary>The source files whose types are reported loaded.</summary>
    [NotNull]
    public IReadOnlyCollection<string> SourceFiles
    {
      get { lock (myLock) return mySourceFiles.ToList(); }
    }

    /// <summary>The names of the types that are reported loaded.</summary>
    [NotNull]
    public IReadOnlyCollection<string> TypeNames
    {
      get { lock (myLock) return myTypeNames.ToList(); }
    }

    /// <summary>The types the runtime had loaded already when a filter came to name them: their loads are not reported again.</summary>
    [NotNull]
    public IReadOnlyCollection<TypeMirror> AlreadyLoadedTypes
    {
      get { lock (myLock) return myAlreadyLoadedTypes.ToList(); }
    }

    private readonly HashSet<TypeMirror> myAlreadyLoadedTypes = new(MirrorEqualityComparer<TypeMirror>.Instance);

    public void UpdateTypeLoadFilters([NotNull] TypeLoadFilter filter)
    {
      lock (myLock)
      {
        var changed = false;
        var vm = mySession.VirtualMachine;
        foreach (var sourceFile in filter.SourceFiles)
          if (mySourceFiles.Add(sourceFile))
          {
            changed = true;
            if (vm != null && vm.Version.AtLeast(2, 7))
              myAlreadyLoadedTypes.AddRange(vm.GetTypesForSourceFile(sourceFile, true));
          }
        foreach (var typeName in filter.TypeNames)
          if (myTypeNames.Add(typeName))
          {
            changed = true;
            if (vm != null && vm.Version.AtLeast(2, 9))
              myAlreadyLoadedTypes.AddRange(vm.GetTypes(typeName, false));
          }
        if (changed || myRequest == null)
          UpdateRequest();
      }
    }

    public void UpdateTypeLoadFiltersForTypeNames([NotNull] IEnumerable<string> typeNames) =>
      UpdateTypeLoadFilters(new TypeLoadFilter(new string[0], typeNames.ToList()));

    /// <summary>A request's filters are fixed once it is enabled, so a changed filter takes a new request.</summary>
    private void UpdateRequest()
    {
      var vm = mySession.VirtualMachine;
      if (vm == null)
        return;
      myRequest?.Disable();
      myRequest = vm.CreateTypeLoadRequest();
      myRequest.SourceFileFilter = mySourceFiles.ToArray();
      myRequest.TypeNameFilter = myTypeNames.ToArray();
      myRequest.Enable();
    }
  }
}
