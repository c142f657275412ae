/*
 * Drives the assembly explorer model the way the IDE would. It adds the file of the assembly that
 * defines Stack<T>, then expands the root node and the System.Collections.Generic namespace node.
 * The backend fills the shared item map asynchronously, so each step polls that map until a child
 * of the expected parent has text with the expected prefix. The test then compares the collected
 * node texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Core;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

// The assembly explorer: the IDE adds an assembly file and expands its nodes; the backend answers
// with the tree read from the assembly's metadata.
public class AssemblyExplorerTests
{
  [Fact]
  public void ShowsTheTreeOfAnAddedAssembly()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var assembly = typeof(Stack<>).Assembly.Location;
    var (root, namespaces, types) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var model = solution.GetAssemblyExplorerModel();
      string Text(RdAssemblyExplorerItem item) => item.Descriptor is RdAssemblyExplorerItemDescriptor descriptor ? string.Concat(descriptor.Text.Parts.Select(part => part.Text)) : "";
      // The IDE's copy of the items is read on the protocol's thread, which changes it.
      List<(int Id, string Text)> Children(int? parent) =>
        scheduler.OnIde(() => model.Items.ToList()).Where(item => item.Value.ParentId == parent).Select(item => (item.Key, Text(item.Value))).ToList();
      (int Id, string Text) WaitFor(int? parent, string prefix)
      {
        (int, string) found = default;
        // Polls for up to 20 seconds. On a timeout, found keeps its default of Id 0 and a null
        // Text, and the later Expand or the assertions then see that default.
        SpinWait.SpinUntil(() => (found = Children(parent).FirstOrDefault(child => child.Text.StartsWith(prefix))).Item2 != null, TimeSpan.FromSeconds(20));
        return found;
      }
      ((IRdCall<List<string>, Unit>)model.AddFromFiles).Sync(new List<string> { assembly });
      var assemblyNode = WaitFor(null, "System.Collections (");
      ((IRdCall<int, Unit>)model.Expand).Sync(assemblyNode.Id);
      var genericNamespace = WaitFor(assemblyNode.Id, "System.Collections.Generic");
      ((IRdCall<int, Unit>)model.Expand).Sync(genericNamespace.Id);
      WaitFor(genericNamespace.Id, "Stack<T>");
      return (assemblyNode.Text, Children(assemblyNode.Id).Select(child => child.Text).ToList(), Children(genericNamespace.Id).Select(child => child.Text).ToList());
    });
    // The root's text is the assembly's simple name followed by its version in parentheses, which
    // is the prefix that the first WaitFor matched on.
    Assert.Equal($"System.Collections ({typeof(Stack<>).Assembly.GetName().Version})", root);
    Assert.Equal("References", namespaces.First());
    Assert.Contains("System.Collections.Generic", namespaces);
    Assert.Contains("Stack<T>", types);
    Assert.Contains("SortedSet<T>", types);
  }
}
