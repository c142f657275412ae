/*
 * Registers the compact-format code cleanup action, titled by the CompactFormatActionText
 * resource; all behavior is inherited.
 */
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.Rider.Backend.Features.Formatter
{
    [Action(typeof(Strings), "CompactFormatActionText")]
    public class RiderCompactFormatCodeAction : CompactFormatCodeAction
    {
    }
}
