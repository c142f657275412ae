/*
 * A solution component that builds the create-unit-test dialog's view model. The constructor hands
 * every dependency unchanged to the base factory, and Create reads them back from the base class's
 * fields. Create adds the dispatcher taken from the shell locks and returns a Rider-specific view
 * model instead of the base one. The IHideImplementation marker names the base factory as the
 * implementation this component hides.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Infra;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.References;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Templates;

namespace JetBrains.Rider.Backend.Features.UnitTesting.CreateTest
{
  [SolutionComponent]
  internal class RiderCreateUnitTestDialogFactory : CreateUnitTestDialogFactory,
    IHideImplementation<CreateUnitTestDialogFactory>
  {
    public override ICreateUnitTestDialog Create(Lifetime lifetime, ITestClassGenerationContext ctx)
    {
      // The read lock covers the whole view model construction and is released when the using
      // block exits, including when the constructor throws.
      using (ReadLockCookie.Create())
      {
        // The argument order follows the view model constructor, which takes the templates
        // provider before the provider manager; this is the reverse of this factory's own
        // constructor, so swapping them here would not match.
        return new RiderCreateUnitTestDialogViewModel(lifetime, ctx, mySolution, mySettingsStore, myQueryProjectSupport,
          myTemplatesProvider, myUnitTestProviderManager,
          myReferenceExtractor, myCommonFileDialogs, myAssemblyInfoDatabase, myLocks.Dispatcher, myMethodGenerators);
      }
    }

    /// <summary>
    /// The component container injects these dependencies, and they are all forwarded to the base
    /// constructor unchanged; the body adds nothing.
    /// </summary>
    public RiderCreateUnitTestDialogFactory([NotNull] ISolution solution,
      [NotNull] IShellLocks locks, [NotNull] ISettingsStore settingsStore,
      [NotNull] IQueryProjectSupport queryProjectSupport, [NotNull] IUnitTestProviderManager unitTestProviderManager,
      [NotNull] ITestGenerationTemplatesProvider templatesProvider,
      [NotNull] ITestFrameworkReferenceExtractor referenceExtractor,
      [NotNull] ICommonFileDialogs commonFileDialogs, [NotNull] IAssemblyInfoDatabase assemblyInfoDatabase,
      [NotNull] IEnumerable<ITestMethodGenerator> methodGenerators) : base(solution,
      locks, settingsStore, queryProjectSupport, unitTestProviderManager,
      templatesProvider, referenceExtractor, commonFileDialogs, assemblyInfoDatabase, methodGenerators)
    {
    }
  }
}
