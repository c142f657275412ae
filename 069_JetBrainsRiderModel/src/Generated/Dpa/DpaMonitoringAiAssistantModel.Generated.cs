using System.Collections.Generic;
using JetBrains.Core;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;

namespace JetBrains.Rider.Model
{
  /// <summary>
  /// The IDE's AI assistant as the monitoring reaches it: the agents it offers, an issue handed to
  /// it, and the access to its service for an analysis of a snapshot.
  /// </summary>
  [RdModel]
  public class DpaMonitoringAiAssistantModel : RdReflectionBindableBase
  {
    public RdCall<Unit, List<AiAgentInfo>> ListAgents { get; }
    public RdSignal<string> HandleIssue { get; }
    public RdCall<Unit, AiAuthData> RequestAuth { get; }
  }

  public static class DpaMonitoringAiAssistantModelEx
  {
    public static DpaMonitoringAiAssistantModel GetDpaMonitoringAiAssistantModel(this Solution parent) =>
      parent.GetOrCreateExtension("dpaMonitoringAiAssistantModel", () => new DpaMonitoringAiAssistantModel());
  }

  /// <summary>An agent of the AI assistant: the key of its name, its icon and the action that runs it.</summary>
  public sealed record AiAgentInfo(string ResourceBundleKey, string IconId, string ActionId);

  /// <summary>Where the AI service is and the headers that authorize a request to it.</summary>
  public sealed record AiAuthData(string Url, Dictionary<string, string> Headers);
}
