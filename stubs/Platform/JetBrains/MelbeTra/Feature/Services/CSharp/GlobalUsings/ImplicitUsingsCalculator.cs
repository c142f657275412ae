// Stand-in for the vendor platform's ImplicitUsingsCalculator: changes whether a C# project uses implicit
// usings, once its project model is ready, with a pause between successive changes.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.GlobalUsings
{
  public abstract class ImplicitUsingsCalculator
  {
    private DateTime myLastUpdate = DateTime.MinValue;

    protected ImplicitUsingsCalculator(IProject project)
    {
      Project = project;
      Logger = JetBrains.Util.Logging.Logger.GetLogger(GetType());
    }

    public IProject Project { get; }
    public ISolution Solution => Project.GetSolution();
    protected ILogger Logger { get; }

    protected virtual bool CanUseFreeThreadedUIExecutor => false;
    protected virtual TimeSpan DelayBetweenProjectPropertyUpdates => TimeSpan.Zero;

    protected abstract Task WaitForProjectModelReady(Lifetime lifetime);
    protected abstract Task UpdateProjectProperty(ImplicitUsingsKind newValue, Lifetime lifetime);

    /// <summary>Sets the project's implicit usings once its project model is ready.</summary>
    public async Task SetImplicitUsings(ImplicitUsingsKind newValue, Lifetime lifetime)
    {
      await WaitForProjectModelReady(lifetime);
      var wait = myLastUpdate + DelayBetweenProjectPropertyUpdates - DateTime.UtcNow;
      if (wait > TimeSpan.Zero) await Task.Delay(wait);
      myLastUpdate = DateTime.UtcNow;
      await UpdateProjectProperty(newValue, lifetime);
    }
  }
}
