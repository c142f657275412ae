using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Backend.Features.UnitTesting.MSTest
{
  /// <summary>
  /// The MSTest options of the application's settings, live: the Visual Studio folder that the
  /// options page sets and the test agent's provider reads.
  /// </summary>
  [ShellComponent]
  public class RiderUnitTestMsTestOptionsProvider
  {
    public RiderUnitTestMsTestOptionsProvider(Lifetime lifetime, [NotNull] ISettingsStore settingsStore)
    {
      var settings = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      VisualStudioRootFolder = settings.GetValueProperty(lifetime, (RiderUnitTestMsTestOptions options) => options.VisualStudioRootFolder);
    }

    [NotNull]
    public IProperty<string> VisualStudioRootFolder { get; }
  }
}
