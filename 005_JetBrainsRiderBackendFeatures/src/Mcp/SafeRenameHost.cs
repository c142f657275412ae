/*
 * Serves rename requests that come through the AI MCP protocol model. The constructor queues a
 * PSI-preparation load task, and that task registers HandleRename as the async QuickRefactoring
 * handler. HandleRename validates the name, then, in one committed background read, resolves the
 * file and symbol, checks renamability, normalizes the name and gathers affect info. A dry run
 * returns that info. Otherwise ApplyRename queues the rename under the solution's locks and
 * reports either a touch count or the conflicts. Ok, Fail and WithConflicts build the three result
 * shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Specific.Rename;
using JetBrains.MelbeTra.Intentions.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.Mcp;

[SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
public class SafeRenameHost : IStartupActivity
{
  public SafeRenameHost(ISolution solution, SolutionModel solutionModel, IPsiFiles psiFiles)
  {
    var scheduler = solution.GetComponent<ISolutionLoadTasksScheduler>();
    // The handler is set only when the scheduler runs this PreparePSI task, not during
    // construction.
    var task = new SolutionLoadTask(GetType(), SolutionLoadTaskKinds.PreparePSI, () =>
    {
      solutionModel.GetCurrentSolution().GetAIMcpModel().QuickRefactoring.SetAsync(
        async (lifetime, p) => await HandleRename(solution, psiFiles, lifetime, p));
    });

    scheduler.EnqueueTask(task);
  }

  private static async Task<RdQuickRefactoringResult> HandleRename(ISolution solution, IPsiFiles psiFiles,
    JetBrains.Lifetimes.Lifetime lifetime, RdQuickRefactoringParams parameters)
  {
    // A null or empty name fails before any PSI work is done.
    if (string.IsNullOrEmpty(parameters.NewName))
      return Fail(RdRenameErrorKind.InvalidName);

    // Resolve the element and collect affects info in one background read, before touching the document.
    IDeclaredElement? element = null;
    // These locals are assigned inside the background-read lambda and read afterwards; they are
    // meaningful only when the lambda returns null.
    string? newName = null;
    RdRefactoringAffects? affects = null;
    var affectedFiles = new List<string>();
    RdRenameSymbolCandidate? resolvedSymbol = null;

    // The lambda returns a failure result to stop early, or null to signal that every check
    // passed.
    var prepared = await psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
    {
      using var cookie = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
      var psiSourceFile = McpHostUtil.ResolveSourceFile(solution, parameters.FilePath, out var fileError);
      if (psiSourceFile == null)
        return Fail(RdRenameErrorKind.FileNotFound, fileError);
      var file = psiSourceFile.GetPrimaryPsiFile();
      if (file == null)
        return Fail(RdRenameErrorKind.FileNotFound, "Cannot parse file: " + parameters.FilePath);

      element = McpHostUtil.ResolveSymbol(file, parameters.SymbolName);
      if (element == null || !element.IsValid())
        return Fail(RdRenameErrorKind.SymbolNotFound);
      if (RenameRefactoringService.Instance.CheckRenameAvailability(element) != RenameAvailabilityCheckResult.CanBeRenamed)
        return Fail(RdRenameErrorKind.NotRenamable);

      newName = NormalizeNewName(element, parameters.NewName);
      if (newName == null)
        return Fail(RdRenameErrorKind.InvalidName);

      // A leading @ is stripped before comparing, so an escaped name "@class" is compared as
      // "class"; renaming to the current name fails as Unchanged.
      var bareName = newName[0] == '@' ? newName[1..] : newName;
      if (element.ShortName == bareName)
        return Fail(RdRenameErrorKind.Unchanged);

      (affects, affectedFiles) = McpHostUtil.CollectAffects(solution, element);
      resolvedSymbol = BuildCandidate(element);
      return null;
    });

    // A non-null result from the read is a failure and is returned unchanged.
    if (prepared != null)
      return prepared;

    // A dry run reports zero touched occurrences but still returns the affects, the files and the
    // resolved symbol.
    if (parameters.DryRun)
      return Ok(0, affects!, affectedFiles, resolvedSymbol);

    // The null-forgiving operators rely on the lambda having reached its final return null, which
    // means every one of these values was assigned.
    return await ApplyRename(solution, psiFiles, lifetime, element!, newName!, affects!, affectedFiles,
      resolvedSymbol!);
  }

  private static async Task<RdQuickRefactoringResult> ApplyRename(ISolution solution, IPsiFiles psiFiles,
    JetBrains.Lifetimes.Lifetime lifetime, IDeclaredElement element, string newName, RdRefactoringAffects affects,
    List<string> affectedFiles, RdRenameSymbolCandidate resolvedSymbol)
  {
    // The rename runs in a callback queued on the solution locks, and its outcome reaches the
    // awaiting caller through this lifetime-bound completion source.
    var tcs = lifetime.CreateTaskCompletionSource<RdQuickRefactoringResult>();
    solution.Locks.ExecuteOrQueue(lifetime, "SafeRename.Apply", () =>
    {
      try
      {
        using var _ = JetBrains.MelbeTra.Resources.Shell.ReadLockCookie.Create();
        // Documents are committed again under the read lock before renaming; if the element is no
        // longer valid at that point, the result is Stale.
        psiFiles.CommitAllDocuments();

        using var _2 = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
        if (!element.IsValid())
        {
          tcs.TrySetResult(Fail(RdRenameErrorKind.Stale));
          return;
        }

        var (occurrences, conflicts) = ExecuteRename(solution, element, newName);
        tcs.TrySetResult(conflicts.Count > 0
          ? WithConflicts(affects, affectedFiles, conflicts, resolvedSymbol)
          : Ok(occurrences, affects, affectedFiles, resolvedSymbol));
      }
      catch (Exception ex)
      {
        // An exception from the rename becomes an Engine failure that carries the exception
        // message, so the task is given a result rather than faulting.
        tcs.TrySetResult(Fail(RdRenameErrorKind.Engine, ex.Message));
      }
    });
    return await tcs.Task;
  }

  // Returns the name as written if valid, else the `@`-escaped form, else null.
  private static string? NormalizeNewName(IDeclaredElement element, string name)
  {
    if (string.IsNullOrEmpty(name))
      return null;

    // The rename helper for the element's presentation language is used when one is registered,
    // otherwise the shared default helper.
    var helper = LanguageManager.Instance.TryGetService<RenameHelperBase>(element.PresentationLanguage)
                 ?? RenameHelperBase.Instance;
    if (helper.IsValidName(element, name))
      return name;

    // For example, if "class" is rejected, "@class" is tried next; if that is rejected too, the
    // result is null.
    var escaped = "@" + name;
    return helper.IsValidName(element, escaped) ? escaped : null;
  }

  private static (int Touched, List<RdRefactoringConflict> Conflicts) ExecuteRename(
    ISolution solution, IDeclaredElement element, string newName)
  {
    // Measure the would-be touch count up front: the rename usages plus the declarations.
    var usageCount = element.GetPsiServices().ParallelFinder.FindAllReferences(element, uiOnFindComplete: false).Length;
    var declarationsCount = element.GetDeclarations().Count;
    // The model turns off UI, text-occurrence renaming, the confirmation page, renaming of derived
    // members and renaming of dependent files.
    var dataProvider = new RenameDataProvider(element, newName)
    {
      Model =
      {
        HasUI = false,
        ChangeTextOccurrences = false,
        CreateRenameConfirmationPage = false,
        RenameDerived = false,
        RenameDependantFiles = false
      }
    };
    var conflictResult = RenameRefactoringService.RenameAndGetConflicts(solution, dataProvider, null);

    // Any conflict makes the touch count zero. Each Conflict maps to its lowercase type name, its
    // description, and the path of its first range occurrence, or null when there is none.
    if (conflictResult != null && conflictResult.Conflicts.Any())
    {
      var conflicts = new List<RdRefactoringConflict>();
      foreach (var conflict in conflictResult.Conflicts.OfType<Conflict>())
      {
        var type = conflict.Type.ToString().ToLowerInvariant();
        var description = conflict.Description;
        var occurrence = conflict.GetOccurrences(solution).OfType<RangeOccurrence>().FirstOrDefault();
        var file = occurrence?.SourceFile.GetLocation() is { IsEmpty: false } loc
          ? McpHostUtil.PresentPath(solution, loc)
          : null;
        conflicts.Add(new RdRefactoringConflict(type, description, file));
      }
      return (0, conflicts);
    }

    // Example: 3 references and 1 declaration give a touch count of 4; both counts were taken
    // before the rename ran.
    return (usageCount + declarationsCount, new List<RdRefactoringConflict>());
  }

  /// <summary>
  /// Success result carrying the touch count, affects, files and resolved symbol, with empty
  /// conflict and candidate lists.
  /// </summary>
  private static RdQuickRefactoringResult Ok(int touched, RdRefactoringAffects affects, List<string> affectedFiles,
    RdRenameSymbolCandidate? resolved) =>
    new(true, touched, affects, affectedFiles, new List<RdRefactoringConflict>(),
      new List<RdRenameSymbolCandidate>(), resolved, null, null, true, null);

  /// <summary>
  /// Failure result carrying the error kind and an optional message, with zero touched, no affects
  /// and empty lists.
  /// </summary>
  private static RdQuickRefactoringResult Fail(RdRenameErrorKind errorKind, string? errorMessage = null) =>
    new(false, 0, null, new List<string>(), new List<RdRefactoringConflict>(),
      new List<RdRenameSymbolCandidate>(), null, null, errorKind, false, errorMessage);

  /// <summary>
  /// A conflicted rename is reported as unsuccessful with zero touched, but it still carries the
  /// affects, files, conflicts and resolved symbol.
  /// </summary>
  private static RdQuickRefactoringResult WithConflicts(RdRefactoringAffects affects, List<string> affectedFiles,
    List<RdRefactoringConflict> conflicts, RdRenameSymbolCandidate? resolved) =>
    new(false, 0, affects, affectedFiles, conflicts, new List<RdRenameSymbolCandidate>(),
      resolved, null, null, true, null);

  private static RdRenameSymbolCandidate BuildCandidate(IDeclaredElement element)
  {
    // Path and line come from the first usable declaration; both are null when no declaration
    // qualifies.
    var (filePath, line) = TryGetSourcePosition(element);
    return new RdRenameSymbolCandidate(element.ShortName, DescribeKind(element), TryGetFqn(element),
      filePath!, line);
  }

  /// <summary>
  /// Walks the declarations in order and takes the first one that has a containing file, a source
  /// file, a valid name range and a non-empty location. The zero-based line becomes one-based, so a
  /// coordinate line of 9 is reported as 10.
  /// </summary>
  private static (string? Path, int? Line) TryGetSourcePosition(IDeclaredElement element)
  {
    var solution = element.GetPsiServices().Solution;
    foreach (var declaration in element.GetDeclarations())
    {
      var file = declaration.GetContainingFile();
      var sourceFile = declaration.GetSourceFile();
      if (file == null || sourceFile == null) continue;

      var range = file.GetDocumentRange(declaration.GetNameRange());
      if (!range.IsValid()) continue;

      var coords = range.Document.GetCoordsByOffset(range.StartOffset.DocOffset());
      var location = sourceFile.GetLocation();
      if (location.IsEmpty) continue;

      return (McpHostUtil.PresentPath(solution, location), (int)(coords.Line + 1));
    }
    return (null, null);
  }

  /// <summary>
  /// Namespaces give their qualified name, other doc-id owners give their XML doc id, and anything
  /// else gives null.
  /// </summary>
  private static string? TryGetFqn(IDeclaredElement element) =>
    element switch
    {
      INamespace ns => ns.QualifiedName,
      IXmlDocIdOwner docIdOwner => docIdOwner.XMLDocId,
      _ => null
    };

  /// Presentable name of the element's type ("property", "local variable", "method").
  private static string DescribeKind(IDeclaredElement element) =>
    element.GetElementType().PresentableName;
}
