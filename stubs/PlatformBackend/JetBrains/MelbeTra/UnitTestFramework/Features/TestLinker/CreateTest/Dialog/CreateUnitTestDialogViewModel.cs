// Stand-in for the vendor platform's CreateUnitTestDialogViewModel: the create-test dialog's model
// (projects, frameworks and templates are the IDE's; here only the notices a product adds).
using System.Collections.Generic;
using JetBrains.Application.Infra;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.References;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Templates;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Threading;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog
{
  public class CreateUnitTestDialogViewModel : ICreateUnitTestDialog
  {
    public CreateUnitTestDialogViewModel(Lifetime lifetime, ITestClassGenerationContext ctx, ISolution solution,
      ISettingsStore settingsStore, IQueryProjectSupport queryProjectSupport, ITestGenerationTemplatesProvider templatesProvider,
      IUnitTestProviderManager unitTestProviderManager, ITestFrameworkReferenceExtractor frameworkExtractor,
      ICommonFileDialogs commonFileDialogs, IAssemblyInfoDatabase assemblyInfoDatabase, JetDispatcher dispatcher,
      IEnumerable<ITestMethodGenerator> methodGenerators)
    {
    }

    public IBindable<INotification> FileTemplateNotification { get; protected set; } = new BindableProperty<INotification>(null);

    public class Notification : INotification
    {
      public Notification(BeNotificationType severity, IconId icon, RichText text)
      {
        Severity = severity;
        Icon = icon;
        Text = text;
      }

      public RichText Text { get; }
      public BeNotificationType Severity { get; }
      public IconId Icon { get; }
    }
  }
}
