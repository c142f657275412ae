/*
 * Converts between IssueType and SuppressIssueType with a plain numeric cast, so the two enums
 * must keep matching underlying values.
 */
using DPA.Core.Model;

namespace DPA.Core.Presentation.Impl.Highlightings;

public static class SuppressIssueTypeEx
{
    public static SuppressIssueType ToSuppressIssueType(this IssueType issueType) =>
        (SuppressIssueType)issueType;

    public static IssueType ToIssueType(this SuppressIssueType issueType) =>
        (IssueType)issueType;
}
