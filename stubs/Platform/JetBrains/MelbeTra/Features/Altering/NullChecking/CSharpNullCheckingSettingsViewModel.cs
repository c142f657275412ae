// Stand-in for the vendor platform's CSharpNullCheckingSettingsViewModel: the patterns of C# null
// checks in their order, the selected one, and the commands that move it up or down the order.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.CSharp.NullChecking;

namespace JetBrains.MelbeTra.Features.Altering.NullChecking
{
  /// <summary>
  /// Patterns are sorted once by priority; the move commands swap the selected pattern with the one
  /// a step before or after it and swap their priority values, doing nothing when the selection is
  /// absent or at an end.
  /// </summary>
  public class CSharpNullCheckingSettingsViewModel
  {
    private readonly List<ICSharpNullCheckingPatternViewModel> myPatterns;

    public CSharpNullCheckingSettingsViewModel(Lifetime lifetime, IEnumerable<ICSharpNullCheckingPatternViewModel> patterns)
    {
      myPatterns = patterns.OrderBy(pattern => pattern.Priority.Value).ToList();
      SelectedPattern = new Property<ICSharpNullCheckingPatternViewModel>(lifetime, "SelectedPattern");
      IncreasePriorityCommand = new MoveCommand(this, -1);
      DecreasePriorityCommand = new MoveCommand(this, +1);
    }

    public IEnumerable<ICSharpNullCheckingPatternViewModel> Patterns => myPatterns;
    public IProperty<ICSharpNullCheckingPatternViewModel> SelectedPattern { get; }
    public ICommand IncreasePriorityCommand { get; }
    public ICommand DecreasePriorityCommand { get; }

    /// <summary>Swaps the selected pattern with its neighbour in the order, and their priorities.</summary>
    private sealed class MoveCommand : ICommand
    {
      private readonly CSharpNullCheckingSettingsViewModel myOwner;
      private readonly int myStep;

      public MoveCommand(CSharpNullCheckingSettingsViewModel owner, int step)
      {
        myOwner = owner;
        myStep = step;
      }

      public event System.EventHandler CanExecuteChanged { add { } remove { } }

      private int Target => myOwner.myPatterns.IndexOf(myOwner.SelectedPattern.Value) is var index and >= 0 ? index + myStep : -1;

      public bool CanExecute(object parameter) => Target >= 0 && Target < myOwner.myPatterns.Count;

      public void Execute(object parameter)
      {
        if (!CanExecute(parameter)) return;
        var patterns = myOwner.myPatterns;
        int from = Target - myStep, to = Target;
        (patterns[from], patterns[to]) = (patterns[to], patterns[from]);
        (patterns[from].Priority.Value, patterns[to].Priority.Value) = (patterns[to].Priority.Value, patterns[from].Priority.Value);
      }
    }
  }
}
