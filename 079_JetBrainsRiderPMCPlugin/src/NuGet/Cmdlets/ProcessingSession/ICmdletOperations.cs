/*
 * Operations a running cmdlet uses to talk back to the PowerShell host: writing output and
 * messages, prompting, resolving paths and name matches, running init scripts, and ending
 * processing.
 */
using JetBrains.Lifetimes;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;

public interface ICmdletOperations
{
    void WriteObject(RdPowerShellOutputType value);
    void WriteObject(IEnumerable<RdPowerShellOutputType> values);

    void WriteMessage(RdMessageLevel level, string message);

    /// <summary>
    /// defaultChoice and the result are indexes into choices. The terminal provider reads 1 as its
    /// No choice.
    /// </summary>
    Task<int> CreatePromptAsync(Lifetime lifetime, string title, string message, PowerShellPromptChoice[] choices, int defaultChoice);

    Task<string> GetAbsolutePathAsync(Lifetime lifetime, string path);
    Task<PowerShellPathTranslationResult> TryTranslatePSPathAsync(Lifetime lifetime, string path);
    Task<List<string>> GetMatchesAsync(Lifetime lifetime, List<string> names, string nameToMatch);
    Task ExecuteInitScriptAsync(Lifetime lifetime, string scriptPath, string installPath, string toolsPath, RdScriptPackage scriptPackage, RdProject project);

    void TerminateProcessing();
}
