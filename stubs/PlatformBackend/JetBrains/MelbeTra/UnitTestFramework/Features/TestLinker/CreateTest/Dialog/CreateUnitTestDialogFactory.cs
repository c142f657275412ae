// Stand-in for the vendor platform's CreateUnitTestDialogFactory: makes the create-test dialog's
// model from the solution's components, which it keeps for the products' factories.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Infra;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.References;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Templates;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog
{
  public class CreateUnitTestDialogFactory
  {
    protected readonly ISolution mySolution;
    protected readonly IShellLocks myLocks;
    protected readonly ISettingsStore mySettingsStore;
    protected readonly IQueryProjectSupport myQueryProjectSupport;
    protected readonly IUnitTestProviderManager myUnitTestProviderManager;
    protected readonly ITestGenerationTemplatesProvider myTemplatesProvider;
    protected readonly ITestFrameworkReferenceExtractor myReferenceExtractor;
    protected readonly ICommonFileDialogs myCommonFileDialogs;
    protected readonly IAssemblyInfoDatabase myAssemblyInfoDatabase;
    protected readonly IReadOnlyList<ITestMethodGenerator> myMethodGenerators;

    public CreateUnitTestDialogFactory(ISolution solution, IShellLocks locks, ISettingsStore settingsStore,
      IQueryProjectSupport queryProjectSupport, IUnitTestProviderManager unitTestProviderManager,
      ITestGenerationTemplatesProvider templatesProvider, ITestFrameworkReferenceExtractor referenceExtractor,
      ICommonFileDialogs commonFileDialogs, IAssemblyInfoDatabase assemblyInfoDatabase,
      IEnumerable<ITestMethodGenerator> methodGenerators)
    {
      mySolution = solution;
      myLocks = locks;
      mySettingsStore = settingsStore;
      myQueryProjectSupport = queryProjectSupport;
      myUnitTestProviderManager = unitTestProviderManager;
      myTemplatesProvider = templatesProvider;
      myReferenceExtractor = referenceExtractor;
      myCommonFileDialogs = commonFileDialogs;
      myAssemblyInfoDatabase = assemblyInfoDatabase;
      myMethodGenerators = methodGenerators.ToList();
    }

    public virtual ICreateUnitTestDialog Create(Lifetime lifetime, ITestClassGenerationContext ctx) =>
      new CreateUnitTestDialogViewModel(lifetime, ctx, mySolution, mySettingsStore, myQueryProjectSupport, myTemplatesProvider,
        myUnitTestProviderManager, myReferenceExtractor, myCommonFileDialogs, myAssemblyInfoDatabase, myLocks.Dispatcher, myMethodGenerators);
  }
}
