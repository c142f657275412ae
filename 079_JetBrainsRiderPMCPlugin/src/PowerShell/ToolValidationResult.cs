/*
 * Outcome of checking a tool selection, telling whether it is valid, which scope a fix targets and
 * which operation is needed; ToValidationResult maps only validity to an ok or error state.
 */
using JetBrains.Rd.Reflection;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.PMC.Plugin.PowerShell;

public record ToolValidationResult(bool IsValid, bool IsGlobal, DotNetToolOperation? NecessaryOperation)
{
    public ValidationResult ToValidationResult() => new(
        IsValid ? ValidationStates.ok : ValidationStates.error,
        "");

    public static ToolValidationResult Invalid(bool isGlobal, DotNetToolOperation necessaryOperation) =>
        new(false, isGlobal, necessaryOperation);
    
    public static ToolValidationResult Valid() =>
        new(true, false, null);
}
