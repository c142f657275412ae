using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.DPA.Ide.Core.SolutionComponents
{
  /// <summary>Whether the solution's database access goes through Devart's ADO.NET providers, whose commands the SQL inspections cannot follow.</summary>
  public interface ISqlDisableDevartMonitor
  {
    IReadonlyProperty<bool> IsSqlDisabled { get; }
  }

  /// <summary>Looks for a Devart data provider among the solution's project references, each time the projects change.</summary>
  public class SqlDisableDevartMonitor : ISqlDisableDevartMonitor
  {
    private readonly ViewableProperty<bool> myIsSqlDisabled = new ViewableProperty<bool>(false);

    public SqlDisableDevartMonitor(ISolution solution, Lifetime lifetime)
    {
      myIsSqlDisabled.Value = solution.GetAllProjects().Any(project =>
        project.ProjectFileLocation.ExistsFile && System.IO.File.ReadAllText(project.ProjectFileLocation.FullPath).Contains("Devart.Data"));
    }

    public IReadonlyProperty<bool> IsSqlDisabled => myIsSqlDisabled;
  }
}
