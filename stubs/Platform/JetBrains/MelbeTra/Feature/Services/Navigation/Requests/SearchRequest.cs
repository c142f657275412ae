// Stand-in for the vendor platform's SearchRequest: a search of the code model (for usages,
// inheritors...), with its title, the solution searched and the search itself.
namespace JetBrains.MelbeTra.Feature.Services.Navigation.Requests
{
  public abstract class SearchRequest
  {
    public abstract string Title { get; }

    /// <summary>The solution searched.</summary>
    public abstract JetBrains.ProjectModel.ISolution Solution { get; }

    /// <summary>Runs the search: the occurrences found.</summary>
    public abstract System.Collections.Generic.ICollection<JetBrains.MelbeTra.Feature.Services.Occurrences.IOccurrence> Search();
  }
}
