/*
 * Static helpers turn a unit test tree node into the strings and icons the frontend shows. A node
 * whose data item is a target framework is shown by that framework's UI presentation; other nodes
 * use their rich text. For filtering, the text is shortened and prefixed with the test element's
 * namespace. Icons and status depend on whether the node belongs to a session tree. Session nodes
 * also draw their status icon and message from their current result.
 */
using System;
using JetBrains.Annotations;
using JetBrains.MelbeTra.UnitTestFramework.Resources;
using JetBrains.MelbeTra.UnitTestFramework.UI.Converters;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.Icons;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  // Handles converting view model data to the appropriate strings/icons for display
  public static class RiderUnitTestTreeNodePresenter
  {
    /// <summary>
    /// Only test element view models carry a namespace; other nodes return null, so
    /// GetTextForFilter falls back to the bare text.
    /// </summary>
    [CanBeNull]
    [Pure]
    public static string GetViewModelNamespace([NotNull] IUnitTestTreeNode node)
    {
      if (node.ViewModel is TestElementViewModel temvm)
        return temvm.Namespace.Value;

      return null;
    }

    [CanBeNull]
    [Pure]
    public static string GetViewModelTargetFramework([NotNull] IUnitTestTreeNode node)
    {
      if (node.ViewModel is TestElementViewModel temvm)
        return temvm.TargetFramework.Value;

      return null;
    }

    [NotNull]
    [Pure]
    public static string GetText([CanBeNull] IUnitTestTreeNode node)
    {
      if (node.ViewModel.DataItem is TargetFrameworkId tfi)
        return tfi.GetUIPresentation();

      // A node without rich text yields an empty string, so the result is never null.
      return node.RichText.Value != null
        ? node.RichText.Value.Text
        : "";
    }

    [NotNull]
    [Pure]
    public static string GetTextForFilter([CanBeNull] IUnitTestTreeNode node)
    {
      if (node.ViewModel.DataItem is TargetFrameworkId tfi)
        return tfi.GetUIPresentation();

      var nodeRichText = node.RichText.Value;
      if (nodeRichText != null)
      {
        // For example, namespace "A.B" and short text "C.M" give "A.B.C.M"; with no namespace the
        // filter text is just "C.M".
        var templatesNamespace = GetViewModelNamespace(node);
        var rhsRichTextString = RiderUnitTestShortifier.ToShortString(nodeRichText);
        return templatesNamespace == null
          ? rhsRichTextString
          : templatesNamespace + "." + rhsRichTextString;
      }

      return "";
    }

    [CanBeNull]
    [Pure]
    public static IconId GetIcon([NotNull] IUnitTestTreeNode node)
    {
      if (node.ViewModel.DataItem is TargetFrameworkId)
        return JetBrains.ProjectModel.Resources.ProjectModelThemedIcons.TargetFramework.Id;

      // Session trees drop the fixture and method icons entirely (null), while other trees swap
      // them for their tool-window variants; any other icon passes through unchanged.
      if (node is IUnitTestSessionTreeNode)
      {
        if (node.EntityIcon.Value == UnitTestingThemedIcons.TestFixture.Id)
          return null;

        if (node.EntityIcon.Value == UnitTestingThemedIcons.TestMethod.Id)
          return null;
      }
      else
      {
        if (node.EntityIcon.Value == UnitTestingThemedIcons.TestFixture.Id)
          return UnitTestingThemedIcons.TestFixtureToolWindow.Id;

        if (node.EntityIcon.Value == UnitTestingThemedIcons.TestMethod.Id)
          return UnitTestingThemedIcons.TestMethodToolWindow.Id;
      }

      return node.EntityIcon.Value;
    }

    [CanBeNull]
    [Pure]
    public static IconId GetStatusIcon([CanBeNull] IUnitTestTreeNode node)
    {
      // The status icon reflects both the result status and whether that result is outdated; only
      // session nodes have one.
      if (node is IUnitTestSessionTreeNode sessionNode)
        return StatusIconConverter.Convert(sessionNode.Result.Value.Status, sessionNode.Result.Value.Outdated);

      return null;
    }

    [NotNull]
    [Pure]
    public static string GetStatusMessage([CanBeNull] IUnitTestTreeNode node)
    {
      if (node is IUnitTestSessionTreeNode sessionNode)
      {
        // Builds the presentation from the result's status, duration, short message and count of
        // failing children, with both boolean arguments fixed to false.
        var statusPresentation = StatusConverter.Convert(false, sessionNode.Result.Value.Status,
          sessionNode.Result.Value.Duration, sessionNode.Result.Value.ShortMessage,
          sessionNode.Result.Value.ChildrenFailCount, false);

        // A null presentation or missing text becomes an empty string.
        return statusPresentation?.Text ?? string.Empty;
      }

      return string.Empty;
    }
  }
}
