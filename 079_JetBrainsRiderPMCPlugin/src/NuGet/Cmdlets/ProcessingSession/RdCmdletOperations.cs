/*
 * Forwards cmdlet output, prompts, path lookups, name matching, init-script runs and termination
 * to a single CmdletProcessingSession. Writes and termination are plain calls on the session.
 * Requests that need an answer start the session's matching Rd call under the given lifetime and
 * return its result as a Task. Array and sequence arguments are copied into lists before they are
 * sent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;

public class RdCmdletOperations : ICmdletOperations
{
    public RdCmdletOperations(CmdletProcessingSession session)
    {
        this.session = session;
    }

    public void WriteObject(RdPowerShellOutputType value)
    {
        session.WriteObject(value);
    }

    /// <summary>
    /// ToList enumerates a lazy sequence once, here, so the session receives a finished list.
    /// </summary>
    public void WriteObject(IEnumerable<RdPowerShellOutputType> values)
    {
        session.WriteObjects(values.ToList());
    }

    public void WriteMessage(RdMessageLevel level, string message)
    {
        session.WriteMessage(new PowerShellMessage(message, level));
    }

    /// <summary>
    /// Completes with the integer the session's prompt call returns. The choices array is copied
    /// into a list for the request.
    /// </summary>
    public async Task<int> CreatePromptAsync(Lifetime lifetime, string title, string message,
        PowerShellPromptChoice[] choices, int defaultChoice)
    {
        var promptResult = await session.CreatePrompt.Start(lifetime,
            new PowerShellPrompt(title, message, choices.ToList(), defaultChoice));
        
        return promptResult;
    }

    /// <summary>
    /// AsTask turns the started Rd call into a plain Task that completes when the session answers.
    /// </summary>
    public Task<string> GetAbsolutePathAsync(Lifetime lifetime, string path)
    {
        return session.GetAbsolutePath.Start(lifetime, path).AsTask();
    }

    public Task<PowerShellPathTranslationResult> TryTranslatePSPathAsync(Lifetime lifetime, string path)
    {
        return session.TryTranslatePSPath.Start(lifetime, path).AsTask();
    }

    public Task<List<string>> GetMatchesAsync(Lifetime lifetime, List<string> names, string nameToMatch)
    {
        return session.GetMatches.Start(lifetime, new GetMatchesArgs(names, nameToMatch)).AsTask();
    }

    /// <summary>
    /// Packs the five arguments into one request. The returned Task carries no value and only
    /// signals completion.
    /// </summary>
    public Task ExecuteInitScriptAsync(Lifetime lifetime, string scriptPath, string installPath, string toolsPath, RdScriptPackage scriptPackage,
        RdProject project)
    {
        return session.ExecuteInitScript.Start(
            lifetime, new RdInitScriptExecutionRequest(scriptPath, installPath, toolsPath, scriptPackage, project))
            .AsTask();
    }
    
    public void TerminateProcessing()
    {
        session.TerminateProcessing();
    }

    /// <summary>
    /// Assigned only by the constructor, and every member delegates to it.
    /// </summary>
    private CmdletProcessingSession session;
}
