/*
 * Contract for asking about a selected issue node, with a ModifiedRangeStorage passed alongside
 * it.
 */
using DPA.Core.Actions;
using DPA.Core.Presentation.Impl;

namespace JetBrains.DPA.Ide.Core
{
    public interface IDpaAiAssistant
    {
        void Ask(IssueNode selectedIssue, ModifiedRangeStorage rangeStorage);
    }
}
