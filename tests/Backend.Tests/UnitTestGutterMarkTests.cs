using System.IO;
using System.Linq;
using JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts;
using JetBrains.MelbeTra.UnitTestFramework.Exploration.Daemon.Highlighting;
using JetBrains.MelbeTra.UnitTestFramework.Features.Editor;
using JetBrains.Lifetimes;
using Xunit;

public class UnitTestGutterMarkTests
{
  // The gutter mark of a test that cannot run offers, through the shell's providers, to configure the
  // test tools' installation folder when that is what stops it, and nothing for another issue.
  [Fact]
  public void ABrokenTestsMarkOffersToConfigureTheTestToolsOnlyWhenTheyAreMissing()
  {
    using var definition = Lifetime.Define();
    var (_, shell, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var provider = shell.GetComponents(typeof(IBrokenUnitTestElementGutterMarkItemProvider)).Cast<IBrokenUnitTestElementGutterMarkItemProvider>().Single();
    var missing = provider.TryCreateBulbMenuItem(new BrokenUnitTestElementHighlighting(null, new UnitTestElementIssue(new VsIntegrationShouldBeConfiguredMissingDetails())));
    var other = provider.TryCreateBulbMenuItem(new BrokenUnitTestElementHighlighting(null, new UnitTestElementIssue("another issue")));
    Assert.Equal("ConfigureVisualStudioInstallationFolder_Text", missing.Text.Text);
    Assert.Same(UnitTestBulbMenuAnchors.RunTestsAnchor, missing.Anchor);
    Assert.Null(other);
  }
}
