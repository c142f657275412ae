// Stand-in for the vendor platform's ICreateUnitTestDialog: the create-test dialog's model that
// the IDE's view binds to: its rows, the notices under them and the errors of its values.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog
{
  public interface ICreateUnitTestDialog : INotifyDataErrorInfo
  {
    string HeaderDescription { get; }
    IEnumerable<IProject> Projects { get; }
    IBindable<IProject> Project { get; }
    IBindable<string> CustomProjectName { get; }
    IBindableCollection<ITestFrameworkGroup> TestFrameworks { get; }
    IBindable<ITestFrameworkGroup> TestFramework { get; }
    IBindableCollection<Template> FileTemplates { get; }
    IBindable<Template> FileTemplate { get; }
    IBindable<string> ClassName { get; }
    IBindable<string> Destination { get; }
    IBindable<string> Namespace { get; }
    IBindable<bool> ShowAdvancedOptions { get; }
    IReadOnlyList<ITestMethodGenerator> MethodGenerators { get; }
    IBindable<ITestMethodGenerator> MethodGenerator { get; }
    IBindable<INotification> ProjectNotification { get; }
    IBindable<INotification> TestFrameworkNotification { get; }
    IBindable<INotification> FileTemplateNotification { get; }

    /// <summary>The name that the dialog shows for the row of the property.</summary>
    string GetName<TValue>(Expression<Func<ICreateUnitTestDialog, TValue>> property);
  }
}
