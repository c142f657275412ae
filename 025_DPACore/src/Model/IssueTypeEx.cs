using DPA.Core.Resources;

namespace DPA.Core.Model
{
  public static class IssueTypeEx
  {
    /// <summary>The name of the kind of issue, as the IDE shows it.</summary>
    public static string PresentFullName(this IssueType type) => Strings.IssueTypeFullName(type);

    /// <summary>What the kind of issue means, as the IDE shows it.</summary>
    public static string PresentDescription(this IssueType type) => Strings.IssueTypeDescription(type);
  }
}
