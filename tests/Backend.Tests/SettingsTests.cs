using System.IO;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Model;
using JetBrains.MelbeTra.UnitTestFramework.Settings;
using Xunit;

public class SettingsTests
{
  // The backend's start puts its own defaults over the platform's: a unit-test session shows
  // when a run starts and the solution is built by the MSBuild program, unless the user set them.
  [Fact]
  public void TheBackendsDefaultsStandOverThePlatformsOnes()
  {
    using var definition = Lifetime.Define();
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    Assert.True(settings.GetValue((UnitTestSessionDefaultSettings s) => s.ActivateOnRun));
    Assert.Equal(UseMsbuildSolutionBuilderFlag.UseMsbuildExe, settings.GetValue((SolBuilderDuoSettings s) => s.UseMsbuildSolutionBuilder));
  }
}
