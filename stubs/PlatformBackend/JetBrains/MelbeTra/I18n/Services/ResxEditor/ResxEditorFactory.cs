// Stand-in for the vendor platform's ResxEditorFactory: makes the editor's view model from the .resx
// files of the solution's projects (a file with its cultures' files beside it), read from their XML;
// the loading model shows until they are read, and the deferred actions run on the editor's context.
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.UIAutomation;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.ResxEditor;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  [SolutionComponent]
  public class ResxEditorFactory
  {
    private readonly ISolution mySolution;
    private readonly ResxEditorDeferredActionsDispatcher myDispatcher;

    public ResxEditorFactory(ISolution solution, ResxEditorDeferredActionsDispatcher dispatcher)
    {
      mySolution = solution;
      myDispatcher = dispatcher;
    }

    /// <summary>Whether a new editor shows the entries of every file at first.</summary>
    public IProperty<bool> PreselectGroups { get; } = new Property<bool>("ResxEditorFactory.PreselectGroups", true);

    public WrappedViewModel Create(Lifetime lifetime, [CanBeNull] IAutomation owner, ResxEditorHostModel hostModel, bool showLoading)
    {
      var wrapped = new WrappedViewModel(showLoading ? new LoadingViewModel() : null);
      var files = mySolution.GetAllProjects()
        .SelectMany(project => project.GetAllProjectFiles(f => f.Location.ExtensionNoDot.Equals("resx", System.StringComparison.OrdinalIgnoreCase)))
        .GroupBy(f => NeutralPath(f.Location.FullPath))
        .Select(group =>
        {
          var neutral = group.FirstOrDefault(f => f.Location.FullPath == group.Key) ?? group.First();
          return new ResxEditorFile(new ResxEditorResourceAggregatedResourceFileKey(neutral.ToSourceFile()),
            group.Select(f => f.Location.FullPath).Distinct());
        })
        .ToList();
      var model = new ResxEditorModel(lifetime, files, PreselectGroups.Value);
      wrapped.Model.Value = model;
      myDispatcher.SetReady(model.Context);
      return wrapped;
    }

    private static string NeutralPath(string path)
    {
      var culture = ResxEditorFile.CultureOf(path);
      return culture == null ? path : path.Substring(0, path.Length - ".resx".Length - culture.Length - 1) + ".resx";
    }
  }
}
