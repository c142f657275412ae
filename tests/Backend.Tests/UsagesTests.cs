using System.IO;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.Rider.Backend.Features.Usages;
using Xunit;

// The grouping of the usages that a search finds.
public class UsagesTests
{
  // The open solution's rules come in their fixed order (section and kind first, then the location
  // from solution folder to file, then the code from namespace to member); each gives a usage its
  // group, and only the section's group is a section (a usage the code model places nowhere gets the
  // default section, the kind Other and empty location and code groups).
  [Fact]
  public void GroupsAUsageByTheSolutionsRulesInTheirOrder()
  {
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var rules = solution.GetComponent<RiderUsageGroupingRules>().GetRules();
    Assert.Equal(new[] { "SectionType", "OccurrenceType", "SolutionFolder", "Project", "Directory", "File", "Namespace", "Type", "Member" },
      rules.Select(rule => rule.RuleId));

    var usage = new ReferenceOccurrence(null, null);
    var groups = rules.Select(rule => rule.CreateModel(usage, null)).ToList();
    Assert.Equal(new[] { "RiderUsageLocalizer_ToLocalizedString_Default", "Other", "", "", "", "", "", "", "" }, groups.Select(group => group.Name));
    Assert.Equal(new[] { true, false, false, false, false, false, false, false, false }, groups.Select(group => group.IsSection));
  }
}
