/*
 * Converts backend diagnostics into protocol items for the problems view. The general overload
 * skips hidden diagnostics and sends each remaining one by runtime type to a mapper that picks the
 * item class. All mappers share the same helpers: newlines become <br/>, attention kinds map
 * one-to-one, and only Rider actions are kept. A second overload maps a sequence already known to
 * hold only NuGet diagnostics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.ProjectModel.NuGet.Diagnostics;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ProblemsView
{
  public static class ProblemsViewHostUtils
  {
    public static List<RdProblemsViewItemBase> ToProtocolDiagnostics(this IEnumerable<IDiagnostic> diagnostics, ProjectModelViewHost projectModelViewHost)
    {
      var result = new List<RdProblemsViewItemBase>();
      foreach (var diagnostic in diagnostics)
      {
        // Hidden diagnostics are skipped, so the result can be shorter than the input, and it is
        // empty when every input is hidden.
        if(diagnostic is IHiddenDiagnostic) continue;
        RdProblemsViewItemBase item;
        // The cases are tried top to bottom, so a diagnostic matching several of them takes the
        // first.
        switch (diagnostic)
        {
          case NuGetDiagnostic nuget:
            item = MapNuget(nuget);
            break;
                    
          case ProjectLoadDiagnostic projectLoad:
            item = MapProjectLoad(projectLoad, projectModelViewHost);
            break;
          
          case SolutionLoadDiagnostic solutionLoad:
            item = MapSolutionLoad(solutionLoad, projectModelViewHost);
            break;
                    
          case IUnrealBlueprintDiagnostic blueprint:
            item = MapBlueprint(blueprint);
            break;
          
          default:
            item = MapOther(diagnostic);
            break;
        }
        result.Add(item);
      }

      return result;
    }

    /// <summary>
    /// Unlike the general overload, this one makes no IHiddenDiagnostic check and maps every
    /// element.
    /// </summary>
    public static List<RdProblemsViewItemBase> ToProtocolDiagnostics(this IEnumerable<NuGetDiagnostic> diagnostics)
    {
      return new List<RdProblemsViewItemBase>(diagnostics.Select(MapNuget));
    }

    /// <summary>
    /// Produces the same common item as MapOther, keeping the diagnostic's class.
    /// </summary>
    private static RdProblemsViewToolsetItem MapNuget(NuGetDiagnostic diagnostic)
    {
      return new RdProblemsViewCommonItem(
        diagnostic.Title,
        MapPresentableText(diagnostic.PresentableText).NON_LOCALIZABLE(),
        diagnostic.Subsystem,
        MapAttention(diagnostic.AttentionKind),
        MapActions(diagnostic.Actions),
        diagnostic.Class
      );
    }

    private static RdProblemsViewToolsetItem MapOther(IDiagnostic diagnostic)
    {
      return new RdProblemsViewCommonItem(
        diagnostic.Title,
        MapPresentableText(diagnostic.PresentableText).NON_LOCALIZABLE(),
        diagnostic.Subsystem,
        MapAttention(diagnostic.AttentionKind),
        MapActions(diagnostic.Actions),
        diagnostic.Class
      );
    }

    /// <summary>
    /// The reveal-file action is appended after the diagnostic's own actions, so it comes last in
    /// the list. The item's class is set to an empty string rather than the diagnostic's class.
    /// </summary>
    private static RdProblemsViewBlueprintItem MapBlueprint(IUnrealBlueprintDiagnostic diagnostic)
    {
      var revealFile = new RdProblemsViewRevealFileAction(diagnostic.Path.FullPath);
      var actions = diagnostic.Actions.Append(new RiderDiagnosticAction(revealFile));
      return new RdProblemsViewBlueprintItem(
        diagnostic.Path.FullPath,
        diagnostic.Title,
        MapPresentableText(diagnostic.PresentableText).NON_LOCALIZABLE(),
        diagnostic.Subsystem,
        MapAttention(diagnostic.AttentionKind),
        MapActions(actions),
        ""
      );
    }

    /// <summary>
    /// The item is keyed by the id the view host gives for the solution mark. Project load items
    /// below use the project mark the same way.
    /// </summary>
    private static RdProblemsViewProjectModelItem MapSolutionLoad(SolutionLoadDiagnostic diagnostic, ProjectModelViewHost projectModelViewHost)
    {
      return new RdProblemsViewProjectModelItem(
        projectModelViewHost.GetIdByItem(diagnostic.SolutionMark),
        diagnostic.Title,
        MapPresentableText(diagnostic.PresentableText).NON_LOCALIZABLE(),
        diagnostic.Subsystem,
        MapAttention(diagnostic.AttentionKind),
        MapActions(diagnostic.Actions),
        diagnostic.Class
      );
    }

    private static RdProblemsViewProjectModelItem MapProjectLoad(ProjectLoadDiagnostic diagnostic, ProjectModelViewHost projectModelViewHost)
    {
      return new RdProblemsViewProjectModelItem(
        projectModelViewHost.GetIdByItem(diagnostic.ProjectMark),
        diagnostic.Title,
        MapPresentableText(diagnostic.PresentableText).NON_LOCALIZABLE(),
        diagnostic.Subsystem,
        MapAttention(diagnostic.AttentionKind),
        MapActions(diagnostic.Actions),
        diagnostic.Class
      );
    }

    /// <summary>
    /// For example, "a\nb" becomes "a&lt;br/&gt;b", while "a\r\nb" becomes "a\r&lt;br/&gt;b". A
    /// null text throws NullReferenceException.
    /// </summary>
    private static string MapPresentableText(string text) => text.Replace("\n", "<br/>");

    private static RdProblemsViewItemAttentionKind MapAttention(DiagnosticAttentionKind kind)
    {
      // Any unlisted kind throws ArgumentException, which aborts the whole conversion of the
      // sequence.
      return kind switch
      {
        DiagnosticAttentionKind.Error => RdProblemsViewItemAttentionKind.ERROR,
        DiagnosticAttentionKind.Warning => RdProblemsViewItemAttentionKind.WARNING,
        DiagnosticAttentionKind.Information => RdProblemsViewItemAttentionKind.INFORMATION,
        _ => throw new ArgumentException()
      };
    }

    private static List<RdProblemsViewActionBase> MapActions(IEnumerable<IDiagnosticAction> actions)
    {
      // Actions of any other type are dropped without notice. For example, one Rider action plus
      // one other action yields a list with a single protocol action.
      return actions.OfType<RiderDiagnosticAction>().Select(x => x.Action).ToList();
    }
  }
}
