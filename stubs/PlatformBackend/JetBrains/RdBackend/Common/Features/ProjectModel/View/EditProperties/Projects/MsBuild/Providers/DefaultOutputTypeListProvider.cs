// Stand-in for the vendor platform's DefaultOutputTypeListProvider: the output type item of a project's
// General tab (an application, a Windows application or a library); a product's provider replaces it
// for the projects it applies to.
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Providers
{
  [ShellFeaturePart]
  public class DefaultOutputTypeListProvider
  {
    public virtual bool IsApplicable(IProject project) => true;

    public virtual void Add(Lifetime lifetime, RdEditPropertySection section, IProject project, Dictionary<string, RdCalculateProperty> properties,
      IMsBuildPreserver preserver)
    {
      var values = new List<RdEditPropertyItemComboBoxValue>
      {
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Exe", "Console Application"),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("WinExe", "Windows Application"),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Library", "Class Library")
      };
      MsBuildEditPropertyItemBuilder.AddComboBox(section, properties, "OutputType", "Output type", values, values[2]);
    }
  }
}
