using System.Threading.Tasks;
using BeatyBit.Armature.Core;
using DPA.Core.ControllerScope;
using DPA.Core.DataSessionScope;
using DPA.Core.Model;
using DPA.Core.Processing;

namespace DPA.Core.Assembler
{
  /// <summary>The analysis of one build configuration's processes.</summary>
  public interface IProcessingScope
  {
    BuildConfigurationInfo BuildConfigurationInfo { get; }
    Builder Builder { get; }
    Task<CollectorParameters> SessionStarting(IProcessorFacade.SessionStartingArgs sessionStartingArgs, IDataSession dataSession, ProcessLifetime processLifetime);
  }

  /// <summary>The service of each issue type, each registered in its issue type's own scope.</summary>
  public interface IIssueTypeServiceLocator<out T>
  {
    T this[IssueType issueType] { get; }
  }
}
