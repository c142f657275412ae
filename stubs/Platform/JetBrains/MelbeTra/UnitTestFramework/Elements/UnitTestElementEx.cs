// Stand-in for the vendor platform's helpers of test elements.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.UnitTestFramework.Execution;

namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  public static class UnitTestElementEx
  {
    public static bool IsOfKind(this IUnitTestElement element, UnitTestElementKind kind) => element.Kind == kind;

    public static string GetPresentation(this IUnitTestElement element) => element.ShortName;

    /// <summary>How the element's tests run: its test framework's strategy for its project.</summary>
    public static IUnitTestRunStrategy GetRunStrategy(this IUnitTestElement element) =>
      (element.Provider as IDotNetArtifactBasedUnitTestProvider)?.GetRunStrategy(element.Project, element.TargetFrameworkId);

    /// <summary>The test container (a fixture or class) that the element is in, or is; none for an element outside any.</summary>
    public static JetBrains.Util.dataStructures.TypedIntrinsics.Int32<IUnitTestElement>? TryGetTestContainerId(this IUnitTestElement element)
    {
      for (var e = element; e != null; e = e.Parent)
        if (e.Kind == UnitTestElementKind.TestContainer) return e.Id;
      return null;
    }

    /// <summary>The element and the elements below it.</summary>
    public static IEnumerable<IUnitTestElement> DescendantsAndSelf(this IUnitTestElement element) =>
      new[] { element }.Concat(element.Children.SelectMany(DescendantsAndSelf));
  }
}
