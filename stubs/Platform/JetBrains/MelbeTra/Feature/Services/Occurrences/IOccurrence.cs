// Stand-in for the vendor platform's IOccurrence: a found place (a usage, a declaration) that the IDE
// shows in a list and navigates to.
namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public interface IOccurrence
  {
    string DumpToString();

    /// <summary>The solution that the occurrence is in, where it knows it.</summary>
    JetBrains.ProjectModel.ISolution GetSolution() => OccurrenceUtil.GetSolution(this);

    /// <summary>Whether the place is still there.</summary>
    bool IsValid => true;

    /// <summary>How the occurrence shows in a list; an occurrence that keeps none shows the default way.</summary>
    OccurrencePresentationOptions PresentationOptions { get => new OccurrencePresentationOptions(); set { } }

    /// <summary>Navigates to the occurrence; false when it cannot.</summary>
    bool Navigate(JetBrains.ProjectModel.ISolution solution, JetBrains.Application.UI.PopupLayout.PopupWindowContextSource windowContext, bool transferFocus, JetBrains.IDE.TabOptions tabOptions = JetBrains.IDE.TabOptions.Default);
  }
}
