// Stand-in for the vendor build system's AllAssembilesEx: looks up the subplatform that holds a
// class.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Solution
{
  public static class AllAssembilesEx
  {
    /// <summary>The subplatform whose assemblies hold the class; where none does, the failure goes to the error handling and null comes back.</summary>
    public static Subplatform TryFindSubplatformByClass(Type type, IReadOnlyList<Subplatform> subplatforms, OnError onError)
    {
      var found = subplatforms.FirstOrDefault(s => s.Assemblies.Contains(type.Assembly));
      if (found == null) onError.Handle(new InvalidOperationException($"No subplatform holds the class {type.FullName}."));
      return found;
    }
  }
}
