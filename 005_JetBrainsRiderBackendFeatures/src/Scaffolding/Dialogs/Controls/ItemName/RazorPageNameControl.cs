/*
 * Validates a Razor page name in a scaffolding dialog. It inherits the base text box and
 * identifier check, and supplies its own description and file-existence check.
 */
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName
{
  public class RazorPageNameControl : ItemNameControl
  {
    public RazorPageNameControl(Lifetime lifetime, IProject project, FileSystemPath location, ItemNameModel model) : base(lifetime, project, location, model)
    {
    }
    protected override string Description => Strings.Razor_PageName_Text;

    protected override (string text, IconModel icon, ValidationStates state) ValidateItemExistence(string name)
    {
      // Appends ".cshtml", so "Index" is rejected when Index.cshtml already exists in the target
      // folder. Otherwise it returns Ok with an empty message.
      var fileName = name + ".cshtml";
      if (Location.Combine(fileName).ExistsFile)
        return (Strings.RazorPage_AlreadyExists_Text.Format(fileName.NON_LOCALIZABLE()), null, ValidationStates.Error);
      return (string.Empty.NON_LOCALIZABLE(), null, ValidationStates.Ok);
    }
  }
}
