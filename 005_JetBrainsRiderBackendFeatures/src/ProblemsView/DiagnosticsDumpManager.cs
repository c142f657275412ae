/*
 * Builds a dump of every known diagnostic kind. It first takes sample diagnostics from each
 * registered DiagnosticsDumpBase factory. It then scans loaded assemblies whose full name starts
 * with "Jetbrains" (case-insensitive) for concrete IDiagnostic classes that no factory produced or
 * listed as ignored, and reports those as one extra MissingDiagnostics error. The work runs as a
 * cancellable task from the UI task executor, and the result goes to the injected collector under
 * the caller's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Progress;
using JetBrains.Application.UI.Progress;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProblemsView
{
  /// <summary>
  /// Factory contract: Create returns sample diagnostics, and Ignores names types that count as
  /// covered even though Create does not produce them.
  /// </summary>
  public abstract class DiagnosticsDumpBase
  {
    public abstract IEnumerable<IDiagnostic> Create();
    public virtual IEnumerable<Type> Ignores() => EmptyList<Type>.Instance;
  }
  
  [SolutionComponent]
  public class DiagnosticsDumpManager
  {
    private readonly IDiagnosticCollector myCollector;
    private readonly List<DiagnosticsDumpBase> myFactories;
    private readonly UITaskExecutorSwitchingImplementation myTaskExecutor;

    /// <summary>
    /// Error diagnostic whose text lists the full names of the given types, one per line; the scan
    /// excludes this type so it never reports itself.
    /// </summary>
    private sealed class MissingDiagnostics : Diagnostic
    {
      public MissingDiagnostics(IEnumerable<Type> types)
      {
        Title = Strings.DiagnosticsWithoutDumpActionFound_Text;
        PresentableText =
          Strings.DiagnosticTypesN__Text.Format(types.Select(x => x.FullName).AggregateString("\n").NON_LOCALIZABLE());
        Subsystem = Strings.Internal_Text;
        AttentionKind = DiagnosticAttentionKind.Error;
      }
    }

    public DiagnosticsDumpManager(IDiagnosticCollector collector, IEnumerable<DiagnosticsDumpBase> factories, UITaskExecutorSwitchingImplementation taskExecutor)
    {
      myCollector = collector;
      myFactories = factories.ToList();
      myTaskExecutor = taskExecutor;
    }

    public void ShowAllDiagnostics(Lifetime lifetime)
    {
      myTaskExecutor.CreateExecutor()
        .ExecuteTask(Strings.CollectingAndInstantiatingProblemDiagnostics_Text, TaskCancelable.Yes,
          pi => ShowAllDiagnostics(lifetime, pi));
    }

    private void ShowAllDiagnostics(Lifetime lifetime, [NotNull] IProgressIndicator progressIndicator)
    {
      var diagnostics = new List<IDiagnostic>();

      // there is no need to display diagnostic that already are covered by not lazy diagnostics
      var ignoredTypes = new HashSet<Type>();
      foreach (var factory in myFactories)
      {
        diagnostics.AddRange(factory.Create());
        ignoredTypes.AddRange(factory.Ignores());
      }

      // Types of the diagnostics already created count as covered, so a factory's own output is
      // never reported as missing even if absent from Ignores.
      ignoredTypes.AddRange(diagnostics.Select(x => x.GetType())); // dismiss if already added

      // use crude finder, without any filtering or assembly dependency checkings
      var allTypes = new List<Type>();
      var assemblies = AppDomain.CurrentDomain.GetAssemblies();
      progressIndicator.Start(assemblies.Length);
      progressIndicator.TaskName = Strings.ProcessingAssemblies_Text;
      foreach (var assembly in assemblies)
      {
        progressIndicator.Advance();
        progressIndicator.CurrentItemText = assembly.GetName().Name.NON_LOCALIZABLE();

        // Name filter only: assemblies outside the prefix still advance the progress bar but are
        // not scanned.
        if (!assembly.FullName.StartsWith("Jetbrains", StringComparison.OrdinalIgnoreCase))
          continue;

        Type[] types;
        try
        {
          types = assembly.GetTypes();
        }
        catch
        {
          // An assembly whose types cannot be loaded is skipped whole rather than failing the
          // dump.
          continue;
        }

        foreach (var type in types)
        {
          if (type.IsClass && !type.IsAbstract
                           && typeof(IDiagnostic).IsAssignableFrom(type)
                           && !typeof(IHiddenDiagnostic).IsAssignableFrom(type)
                           && type != typeof(MissingDiagnostics)
                           && !ignoredTypes.Contains(type))
          {
            // This break leaves only the current assembly's type loop; the cancellation check
            // after the outer loop then discards the whole result.
            if (progressIndicator.IsCanceled)
              break;

            allTypes.Add(type);
          }
        }
      }

      // On cancel nothing is collected, not even the factory diagnostics gathered before the scan.
      if (progressIndicator.IsCanceled)
        return;

      // The extra error is added only when at least one uncovered type was found.
      if (allTypes.Any())
        diagnostics.Add(new MissingDiagnostics(allTypes));

      myCollector.Collect(lifetime, diagnostics);
    }
  }
}
