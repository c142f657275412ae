/*
 * An internal dump-menu action that writes the unit test explorer tree and the tree of each
 * session as indented text. Execute sends the output through EditorDumper when that component
 * exists and to Dumper.DumpToNotepad otherwise. Both paths call the same Dump, which takes read
 * locks and walks each tree depth-first from the root's children. The ZoneMarker ties this
 * namespace to the internal visibility zone.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Diagnostics;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Actions.InternalMenu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.TreeModels.Revised;
using JetBrains.Application.DataContext;
using JetBrains.IDE.Diagnostics;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.Util.Concurrency;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Actions.Internal
{
  [Action("Dump RiderUnitTestDumpTreesAction")]
  public class RiderUnitTestDumpTreesAction : IExecutableAction, IInsertLast<InternalDumpMenu>
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      // The action is available only when both the explorer window service and the session
      // conductor resolve. Dump checks them again itself, because it runs inside the dumper
      // callback.
      return context.TryGetComponent<RiderUnitTestExplorerWindowService>() != null &&
             context.TryGetComponent<IUnitTestSessionConductor>() != null;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var editorDumper = context.TryGetComponent<EditorDumper>();
      if (editorDumper != null)
      {
        editorDumper.Dump(writer => Dump(context, writer), nameof(RiderUnitTestDumpTreesAction));
      }
      else
      {
        Dumper.DumpToNotepad(writer => Dump(context, writer));
      }
    }

    private static void Dump([NotNull] IDataContext context, [NotNull] StreamWriter writer)
    {
      // Both the shell read lock and the unit-test read lock stay held across the walk of all
      // trees, not just one tree at a time.
      using (var readCookie = ReadLockCookie.Create())
      using (UT.ReadLock())
      {
        var explorer = context.TryGetComponent<RiderUnitTestExplorerWindowService>()?.Explorer;
        var conductor = context.TryGetComponent<IUnitTestSessionConductor>();
        if (explorer == null || conductor == null) return;

        writer.WriteLine("========== BACKEND MODEL ==========");

        Dump("Explorer", explorer.TreeModel, writer);
        // Sessions are printed in the order the conductor lists them, each under its current
        // title.
        foreach (var session in conductor.Sessions)
          Dump($"Session '{session.Title.Value}'", session.TreeModel, writer);
      }
    }

    private static void Dump([NotNull] string title, [NotNull] IUnitTestTree tree, [NotNull] StreamWriter writer)
    {
      writer.WriteLine($"*** {title} ***");
      // The root node itself is never printed; only its descendants are. Each tree section ends
      // with a line of 80 dashes.
      foreach (var node in tree.Root.Children)
        Dump(node, writer);
      writer.WriteLine(new string('-', 80));
    }

    private static void Dump([NotNull] IUnitTestTreeNode node, [NotNull] StreamWriter writer,
      [NotNull] string indent = "")
    {
      var text = RiderUnitTestTreeNodePresenter.GetText(node);
      var statusText = RiderUnitTestTreeNodePresenter.GetStatusMessage(node);
      // For example, text MyTest with status Failed prints "MyTest / Failed", while a null or
      // empty status prints MyTest alone.
      var textToWrite = string.IsNullOrEmpty(statusText) ? text : $"{text} / {statusText}";

      writer.WriteLine($"{indent}{textToWrite}");
      foreach (var child in node.Children)
        Dump(child, writer, indent + "  ");
    }
  }

  [ZoneMarker]
  public class ZoneMarker : IRequire<IInternalVisibilityZone>
  {
  }
}
