// Stand-in for the vendor platform's CreateUnitTestDialogViewModel: the create-test dialog's model:
// the solution's projects, the enabled test frameworks, the generators of test methods (the empty
// one chosen), the class name, destination and namespace the user types (a class name must not be
// empty) and the notices under the rows (none but what a product adds).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Application.Infra;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.BindableLinq.Collections;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.References;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Templates;
using JetBrains.ProjectModel;
using JetBrains.Reflection;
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
      Projects = solution.GetAllProjects().ToList();
      TestFrameworks = new BindableCollection<ITestFrameworkGroup>(
        unitTestProviderManager.GetEnabledProviders().Select(provider => new TestFrameworkGroup(provider.Name)));
      TestFramework = new BindableProperty<ITestFrameworkGroup>(TestFrameworks.FirstOrDefault());
      MethodGenerators = methodGenerators.ToList();
      MethodGenerator = new BindableProperty<ITestMethodGenerator>(
        MethodGenerators.OfType<EmptyTestMethodGenerator>().FirstOrDefault() ?? MethodGenerators.FirstOrDefault());
      ClassName.PropertyChanged += (_, _) => ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(ClassName)));
    }

    public string HeaderDescription => "Create a test class";
    public IEnumerable<IProject> Projects { get; }
    public IBindable<IProject> Project { get; } = new BindableProperty<IProject>(null);
    public IBindable<string> CustomProjectName { get; } = new BindableProperty<string>("");
    public IBindableCollection<ITestFrameworkGroup> TestFrameworks { get; }
    public IBindable<ITestFrameworkGroup> TestFramework { get; }
    public IBindableCollection<Template> FileTemplates { get; } = new BindableCollection<Template>(Enumerable.Empty<Template>());
    public IBindable<Template> FileTemplate { get; } = new BindableProperty<Template>(null);
    public IBindable<string> ClassName { get; } = new BindableProperty<string>("");
    public IBindable<string> Destination { get; } = new BindableProperty<string>("");
    public IBindable<string> Namespace { get; } = new BindableProperty<string>("");
    public IBindable<bool> ShowAdvancedOptions { get; } = new BindableProperty<bool>(false);
    public IReadOnlyList<ITestMethodGenerator> MethodGenerators { get; }
    public IBindable<ITestMethodGenerator> MethodGenerator { get; }
    public IBindable<INotification> ProjectNotification { get; } = new BindableProperty<INotification>(NoNotice());
    public IBindable<INotification> TestFrameworkNotification { get; } = new BindableProperty<INotification>(NoNotice());
    public IBindable<INotification> FileTemplateNotification { get; protected set; } = new BindableProperty<INotification>(NoNotice());

    public string GetName<TValue>(Expression<Func<ICreateUnitTestDialog, TValue>> property) => property.GetInstanceMemberName();

    public bool HasErrors => GetErrors(nameof(ClassName)).Cast<string>().Any();
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    public IEnumerable GetErrors(string propertyName) =>
      propertyName == nameof(ClassName) && string.IsNullOrWhiteSpace(ClassName.Value)
        ? new[] { "The class name must not be empty" }
        : Array.Empty<string>();

    private static INotification NoNotice() => new Notification(BeNotificationType.Info, null, new RichText(""));

    private class TestFrameworkGroup : ITestFrameworkGroup
    {
      public TestFrameworkGroup(string name) => Name = name;

      public string Name { get; }
      public IProperty<string> Origin { get; } = new Property<string>("Origin", "");
    }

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
