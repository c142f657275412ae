/*
 * Tells the MSTest runner where Visual Studio is installed, reading the folder the user chose in
 * the settings. As a shell component that hides MsTestAgentInfoProvider, it takes that type's
 * place. It also supplies the message that sends the user to the settings page when the folder is
 * not valid.
 */
using System.IO;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Diagnostics;
using JetBrains.MelbeTra.UnitTestFramework.Execution.TestRunner;
using JetBrains.MelbeTra.UnitTestFramework.Execution.TestRunner.Coverage;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting.MSTest
{
  [ShellComponent]
  // MelbeTra disable once InconsistentNaming
  public class RiderMsTestAgentInfoProvider : MsTestAgentInfoProviderBase, IHideImplementation<MsTestAgentInfoProvider>
  {
    [NotNull] private readonly RiderUnitTestMsTestOptionsProvider myOptionsProvider;

    public RiderMsTestAgentInfoProvider([NotNull] RiderUnitTestMsTestOptionsProvider optionsProvider)
    {
      // Fails the assertion straight away if the provider is null, rather than later when the
      // folder is first read.
      myOptionsProvider = Assertion.NotNull(optionsProvider, nameof(optionsProvider));
    }

    public override string InvalidInstallationFolderMessage =>
      "Rider supports unit tests based on MSTest but in order to run them, you need to provide a path to a Visual Studio installation.\nTo do this, please go to 'File | Settings | Build, Execution, Deployment | Unit Testing | MSTest'.";

    /// <summary>
    /// Parses the stored string on every call, so a change to the setting takes effect at once.
    /// </summary>
    public override FileSystemPath GetInstallationFolder() =>
      FileSystemPath.Parse(myOptionsProvider.VisualStudioRootFolder.Value);
  }
}
