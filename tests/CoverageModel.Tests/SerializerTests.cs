/*
 * Round-trips the coverage model's text serializers for filter entries, recent configurations and
 * the continuous-testing build mode, and checks what each does with input it cannot keep or parse.
 */
using JetBrains.dotCover.Core.ProfilerConfigurator;
using JetBrains.dotCover.Model.Interface.ContinuousTesting;
using JetBrains.dotCover.Model.Interface.Filtering;
using JetBrains.dotCover.Model.Interface.History;
using Xunit;

public class SerializerTests
{
  [Fact]
  public void FilterEntriesKeepTheirOrderAndDisabledStateAndLoseTheSeparator()
  {
    var text = FilterEntriesSerializer.Serialize(new[] { new FilterEntry("System.*", true), new FilterEntry("Te|sts", false) });
    // The expected text shows the layout: the disabled entry starts with "#", its "|" is dropped,
    // and "||" stands between the two entries.
    Assert.Equal("System.*||#Tests", text);
    Assert.Equal(new[] { new FilterEntry("System.*", true), new FilterEntry("Tests", false) }, FilterEntriesSerializer.ParseOrGetEmpty(text));
    // Null input gives an empty result, not an exception.
    Assert.Empty(FilterEntriesSerializer.ParseOrGetEmpty(null));
  }

  [Fact]
  public void RecentConfigurationsRoundTripAndSkipWhatDoesNotParse()
  {
    // Unlike the filter text, the "|" inside the arguments "-x|y" must survive the round trip.
    var configurations = new[] { new CoverageConfiguration("Standalone", "/bin/app", "-x|y", ""), new CoverageConfiguration("Service", "svc", "", "/tmp") };
    var text = RecentConfigurationsSerializer.Serialize(configurations);
    Assert.Equal(configurations, RecentConfigurationsSerializer.ParseOrGetEmpty(text));
    // The trailing "|garbage" is skipped, leaving the two real configurations.
    Assert.Equal(2, RecentConfigurationsSerializer.ParseOrGetEmpty(text + "|garbage").Count);
  }

  [Fact]
  public void UnknownBuildModeFallsBackToTestProjects()
  {
    Assert.Equal(ContinuousTestingBuildMode.TestProjects, ContinuousTestingBuildModeSerializer.ParseOrGetDefault("NoSuchMode"));
  }
}
