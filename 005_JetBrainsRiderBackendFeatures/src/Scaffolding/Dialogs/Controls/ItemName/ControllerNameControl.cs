/*
 * Validates a controller name typed into a scaffolding dialog. It reuses the base class's text
 * box, its non-empty rule and its identifier check, and overrides only the description text and
 * the existence check.
 */
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.MelbeTra.Feature.Services.UI.Validation;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName
{
  public class ControllerNameControl : ItemNameControl
  {
    public ControllerNameControl(Lifetime lifetime, IProject project, FileSystemPath location, ItemNameModel model) : base(lifetime, project, location, model)
    {
    }
    protected override string Description => Strings.ControllerName_Text;

    protected override (string text, IconModel icon, ValidationStates state) ValidateItemExistence(string name)
    {
      // The existence check looks for the name plus ".cs" in the target folder. For example,
      // "HomeController" is rejected when HomeController.cs already exists there; otherwise the
      // result is Ok with empty text.
      var fileName = name + ".cs";
      if (Location.Combine(fileName).ExistsFile)
        return (Strings.Controller_AlreadyExists_Text.Format(fileName.NON_LOCALIZABLE()), null, ValidationStates.Error);
      return (string.Empty.NON_LOCALIZABLE(), null, ValidationStates.Ok);
    }
  }
}
