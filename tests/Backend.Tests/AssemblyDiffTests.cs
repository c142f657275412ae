/*
 * Tests the assembly diff by compiling small C# libraries with Roslyn into a temporary folder and
 * handing their paths to an RdAssemblyDiffTree, which the test, acting as the IDE, puts into the
 * solution's assembly diff model. Each test runs inside an opened backend solution, reads the
 * tree's items on the protocol thread, and polls until the backend has filled them in. The first
 * test expands the root and maps each child's text to its diff state. The second asks to navigate
 * to an id the tree does not hold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Core;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Xunit;

// The assembly diff: the IDE adds a diff tree of an assembly's old and current files and expands it;
// the backend answers with the types of the two as they compare.
public class AssemblyDiffTests
{
  /// <summary>
  /// Every call gives the assembly the name Library, so old and current differ only in file name
  /// and content. Only the core library is referenced, which is enough for these classes, and
  /// emission must succeed or the test stops here.
  /// </summary>
  private static string Compile(string folder, string name, string code)
  {
    var path = Path.Combine(folder, name + ".dll");
    var compilation = CSharpCompilation.Create("Library", new[] { CSharpSyntaxTree.ParseText(code) },
      new[] { MetadataReference.CreateFromFile(typeof(object).Assembly.Location) }, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
    Assert.True(compilation.Emit(path).Success);
    return path;
  }

  [Fact]
  public void ComparesTheTypesOfTwoAssemblies()
  {
    var assemblies = Directory.CreateTempSubdirectory("assemblies").FullName;
    // Kept is the same in both, Changed gains the field N, Gone exists only in old and New only in
    // current: one type for each of the four states asserted below.
    var old = Compile(assemblies, "old", "public class Kept { public void M() {} } public class Changed { public void M() {} } public class Gone {}");
    var current = Compile(assemblies, "current", "public class Kept { public void M() {} } public class Changed { public void M() {} public int N; } public class New {}");
    var states = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (solution, scheduler) =>
    {
      var model = solution.GetAssemblyDiffModel();
      var tree = new RdAssemblyDiffTree(new AssemblyDiffLocations(old, current));
      // Setting key 1 on the protocol thread puts the tree into the model, where the backend sees
      // it.
      scheduler.Queue(() => model.Trees[1] = tree);
      // The IDE's copy of the items is read on the protocol's thread, which changes it.
      List<KeyValuePair<int, RdAssemblyDiffItem>> Items(int? parent) => scheduler.OnIde(() => tree.Items.Where(item => item.Value.Item.ParentId == parent).ToList());
      string Text(RdAssemblyDiffItem item) => item.Item.Descriptor is RdAssemblyExplorerItemDescriptor descriptor ? string.Concat(descriptor.Text.Parts.Select(part => part.Text)) : "";
      // The root is the only item with no parent. SpinUntil's false on timeout is ignored, so a
      // missing root shows up as Single failing on the next line.
      SpinWait.SpinUntil(() => Items(null).Count == 1, TimeSpan.FromSeconds(20));
      var root = Items(null).Single().Key;
      ((IRdCall<int, Unit>)tree.Expand).Sync(root);
      SpinWait.SpinUntil(() => Items(root).Count == 4, TimeSpan.FromSeconds(20));
      // Keys are the display texts joined from the descriptor's parts; two children with the same
      // text would make ToDictionary throw.
      return Items(root).ToDictionary(item => Text(item.Value), item => item.Value.DiffState);
    });
    Assert.Equal(new Dictionary<string, AssemblyDiffState>
    {
      ["Changed"] = AssemblyDiffState.Modified, ["Gone"] = AssemblyDiffState.Removed, ["Kept"] = AssemblyDiffState.Equal, ["New"] = AssemblyDiffState.Added
    }, states);
  }

  // The IDE asks to navigate to an item that the diff tree no longer holds: the backend answers the
  // call, without navigating.
  [Fact]
  public void AnswersANavigationToAnItemTheTreeNoLongerHolds()
  {
    var assemblies = Directory.CreateTempSubdirectory("assemblies").FullName;
    var old = Compile(assemblies, "old", "public class Kept {}");
    var current = Compile(assemblies, "current", "public class Kept {}");
    var answer = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (solution, scheduler) =>
    {
      var tree = new RdAssemblyDiffTree(new AssemblyDiffLocations(old, current));
      scheduler.Queue(() => solution.GetAssemblyDiffModel().Trees[1] = tree);
      // With one class that is the same in both, only the root is waited for; root + 1 is then an
      // id the tree does not hold.
      SpinWait.SpinUntil(() => scheduler.OnIde(() => tree.Items.Count == 1), TimeSpan.FromSeconds(20));
      var root = scheduler.OnIde(() => tree.Items.Single().Key);
      return ((IRdCall<RdDiffNavigateRequest, Unit>)tree.Navigate).Sync(new RdDiffNavigateRequest(root + 1));
    });
    // Unit shows that the call was answered normally rather than ending in a fault.
    Assert.Equal(Unit.Instance, answer);
  }
}
