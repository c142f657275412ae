using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using DPA.Core.Model;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;

namespace DPA.Monitoring.Services
{
  /// <summary>The source of the solution's methods, as the issues show it.</summary>
  public interface ICodebaseAccessService
  {
    /// <summary>The source of the method (empty when the solution does not know it), asked once.</summary>
    Task<string> GetSource(Lifetime lifetime, Method method, DateTime now);
  }

  /// <summary>Asks the solution for a method's source once, and keeps the answer.</summary>
  public class CodebaseAccessService : ICodebaseAccessService
  {
    private readonly IMonitoringProtocolSolution mySolution;
    private readonly ConcurrentDictionary<string, Task<string>> mySources = new ConcurrentDictionary<string, Task<string>>();

    public CodebaseAccessService(IMonitoringProtocolSolution solution) => mySolution = solution;

    public Task<string> GetSource(Lifetime lifetime, Method method, DateTime now)
    {
      var nameParts = (method.AsyncDeclarationMethod ?? method).NameParts;
      return mySources.GetOrAdd(nameParts.Fqn, _ => mySolution.GetSource.Start(lifetime, nameParts.ToMethodNamePartsStrings()).AsTask());
    }
  }
}
