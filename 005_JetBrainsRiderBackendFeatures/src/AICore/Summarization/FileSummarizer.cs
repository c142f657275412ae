/*
 * Turns a project-model element id into a file summary. It resolves the id to a project file
 * through the view host, takes the first PSI source file for that project file, and delegates to
 * the IRiderFileSummarizer registered for that file's primary PSI language. An empty string is
 * returned when any step finds nothing. The static helpers format document ranges as 1-based line
 * numbers for language summarizers.
 */
using System.Globalization;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.DocumentModel;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Backend.Features.ProjectView;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.Rider.Backend.Features.AICore.Summarization;

[SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class FileSummarizer(
  IDocumentHost documentHost,
  ISolution solution,
  ProjectModelViewHost view)
{
  public string GetSummary(int projModelElementId, SummarizationFlavor flavor)
  {
    var projectFile = view.GetItemById<IProjectFile>(projModelElementId);
    if (projectFile == null)
      return string.Empty;
    var essentialFile = solution.GetComponent<IPsiModules>().GetPsiSourceFilesFor(projectFile).FirstOrDefault();
    if (essentialFile == null)
      return string.Empty;
    return GetSummary(essentialFile, flavor);
  }

  /// <summary>
  /// TryGetService yields null when no summarizer is registered for the file's language, which also
  /// leads to an empty string.
  /// </summary>
  private string GetSummary([NotNull] IPsiSourceFile file, SummarizationFlavor flavor) =>
    solution.GetComponent<ILanguageManager>().TryGetService<IRiderFileSummarizer>(file.PrimaryPsiLanguage)?
      .GetSummary(file, flavor) ?? string.Empty;

  public static string PresentInJunieFlavor(DocumentRange range)
  {
    // Document lines are zero-based, so one is added to each. For example, a range from line index
    // 4 to line index 6 gives "5-7".
    var start = range.StartOffset.ToDocumentCoords().Line.Plus1();
    var end = range.EndOffset.ToDocumentCoords().Line.Plus1();
    return start.ToString(CultureInfo.InvariantCulture) + "-" + end.ToString(CultureInfo.InvariantCulture);
  }
  
  public static string PresentBeginLineInJunieFlavor(DocumentRange range)
  {
    // Only the 1-based start line is given, for example "5" for a range starting at line index 4.
    var start = range.StartOffset.ToDocumentCoords().Line.Plus1();
    return start.ToString(CultureInfo.InvariantCulture) ?? "";
  }
}
