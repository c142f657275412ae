/*
 * Base for security diagnostics. The constructor records an issue type and an optional subtype,
 * and assigns every such diagnostic to the Security subsystem.
 */
using JetBrains.ProjectModel.Features.Diagnostics;

namespace JetBrains.Rider.Backend.Features.SafeCode.Diagnostics;

public abstract class RiderSafeCodeDiagnostic : Diagnostic
{
    protected RiderSafeCodeDiagnostic(string securityIssueType, string? securityIssueSubType = null)
    {
        SecurityIssueType = securityIssueType;
        SecurityIssueSubType = securityIssueSubType;
        Subsystem = WellKnownDiagnosticSubsystems.Security;
    }

    public string SecurityIssueType { get; }
    
    /// <summary>
    /// Null when the subtype argument is omitted.
    /// </summary>
    public string? SecurityIssueSubType { get; }
}
