// Stand-in for the vendor platform's GroupingSectionId: a section of a search's results (usages in
// code, generated code, text...), ordered by its priority.
namespace JetBrains.MelbeTra.Feature.Services.Tree.SectionsManagement
{
  /// <summary>
  /// Fifteen fixed sections with priorities 0 through 14 in declaration order; ToString gives the
  /// name passed in, and nothing here compares or sorts by Priority.
  /// </summary>
  public class GroupingSectionId
  {
    public static readonly GroupingSectionId DefaultSection = new GroupingSectionId("Default", 0);
    public static readonly GroupingSectionId GeneratedCodeUsagesSection = new GroupingSectionId("GeneratedCodeUsages", 1);
    public static readonly GroupingSectionId RelatedElementsSection = new GroupingSectionId("RelatedElements", 2);
    public static readonly GroupingSectionId RelatedElementsUsagesSection = new GroupingSectionId("RelatedElementsUsages", 3);
    public static readonly GroupingSectionId LateBoundUsagesSection = new GroupingSectionId("LateBoundUsages", 4);
    public static readonly GroupingSectionId DocumentationUsagesSection = new GroupingSectionId("DocumentationUsages", 5);
    public static readonly GroupingSectionId SmartDynamicSection = new GroupingSectionId("SmartDynamic", 6);
    public static readonly GroupingSectionId OtherDynamicSection = new GroupingSectionId("OtherDynamic", 7);
    public static readonly GroupingSectionId DependentCodeSection = new GroupingSectionId("DependentCode", 8);
    public static readonly GroupingSectionId OtherSection = new GroupingSectionId("Other", 9);
    public static readonly GroupingSectionId TextualUsagesSection = new GroupingSectionId("TextualUsages", 10);
    public static readonly GroupingSectionId FuzzyTextualUsagesSection = new GroupingSectionId("FuzzyTextualUsages", 11);
    public static readonly GroupingSectionId CompiledUsagesSection = new GroupingSectionId("CompiledUsages", 12);
    public static readonly GroupingSectionId MacroBodyUsageSection = new GroupingSectionId("MacroBodyUsage", 13);
    public static readonly GroupingSectionId InactiveCodeUsageSection = new GroupingSectionId("InactiveCodeUsage", 14);

    private readonly string myName;

    public GroupingSectionId(string name, int priority)
    {
      myName = name;
      Priority = priority;
    }

    public int Priority { get; }

    public override string ToString() => myName;
  }
}
