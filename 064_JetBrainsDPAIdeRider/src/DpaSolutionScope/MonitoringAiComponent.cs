/*
 * Connects the DPA protocol to the AI assistant model and the dotTrace viewer. The constructor
 * wires four handlers: an async listing of agents converted into protocol options, forwarding of
 * issue descriptions to the assistant, starting a snapshot analysis once an auth request
 * completes, and discarding the analysis for a path. The assistant model is the source of agents
 * and auth data. The viewer API does the analysis work.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Ide.Rider.DpaSolutionScope;

public class MonitoringAiComponent {
    public MonitoringAiComponent(
        Lifetime                     lifetime,
        IDpaProtocolRoot             protocolRoot,
        DpaMonitoringAiAssistantModel aiaModel,
        IDotTraceViewerApi              dotTraceViewerApi
    ) {
        // The handler's lifetime is passed to ListAgents, so cancelling the protocol call also
        // cancels the agent query; the second argument is unused.
        protocolRoot.ListAI.SetAsync(async (lt, d) => {
            var queryParametersList = await aiaModel.ListAgents.Start(lt, Unit.Instance);

            // Brands other than ChatGPT and Claude 4 become Unknown rather than failing the whole
            // list.
            return queryParametersList.Select(o => {
                return new IssueAgentOption(
                    agentName: o.AgentName,
                    modelName: o.Model.ModelPrefix,
                    brand: o.ModelBrand switch {
                        AutoFixIssueModelBrand.CHAT_GPT => IssueAgentBrand.ChatGpt,
                        AutoFixIssueModelBrand.CLAUDE_4  => IssueAgentBrand.Claude4,
                        _                               => IssueAgentBrand.Unknown,
                    }
                );

            }).ToList();
        });
        
        protocolRoot.CallAI.Advise(lifetime, description => aiaModel.HandleIssue.Fire(description));
        
        protocolRoot.RequestSnapshotAnalysis.Advise(lifetime, path => {
            var authData = aiaModel.RequestAuth.Start(lifetime, Unit.Instance);
            // A failed auth is only logged, and analysis is still requested. If Result is null,
            // the null-conditional chain yields a null Url and an empty header dictionary.
            authData.Result.Advise(lifetime, x => {
                if (x.Status != RdTaskStatus.Success) {
                    Logger.LogException(x.Error);
                }

                dotTraceViewerApi.RequestAnalysis(
                    FileSystemPath.Parse(path), 
                    x.Result?.Url, 
                    // MelbeTra disable once MergeIntoPattern
                    x.Result?.Headers    
                        .ToDictionary(
                            y => y.Key, 
                            y => y.Value
                        ) 
                    ?? new Dictionary<string, string>()
                ); 
            });
        });

        // The path is parsed the same way as in the request handler, so both handlers address the
        // same snapshot file.
        protocolRoot.CancelSnapshotAnalysis.Advise(lifetime, path => {
            dotTraceViewerApi.DiscardAnalysis(FileSystemPath.Parse(path));
        });
    }
}
