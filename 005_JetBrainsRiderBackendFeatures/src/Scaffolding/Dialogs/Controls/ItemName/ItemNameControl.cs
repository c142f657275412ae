/*
 * Builds a validated name text box for scaffolding dialogs and checks that the typed name is a
 * valid C# class name that does not clash with a file in the target folder. AddControlToGrid binds
 * the model's ItemName property to a text box. It attaches a custom rule, a non-empty rule and a
 * description supplied by the subclass. The custom rule runs Validate, which rejects invalid
 * identifiers first and only then calls the overridable ValidateItemExistence.
 */
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Validation;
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
  public abstract class ItemNameControl : ScaffoldingControl
  {
    private readonly ItemNameModel myModel;
    protected readonly FileSystemPath Location;
    protected abstract string Description { get; }

    protected ItemNameControl(Lifetime lifetime, IProject project, FileSystemPath location, ItemNameModel model) : base(lifetime, project)
    {
      myModel = model;
      Location = location;
    }

    public override void AddControlToGrid(BeSpanGrid grid)
    {
      grid.AddColumnElementToNewRow(myModel.ItemName.GetBeTextBox(Lifetime)
                                              .WithValidationRule(Lifetime, ValidationRule)
                                              .WithTextNotEmpty(Lifetime, null, ValidationStates.Error)
                                              .WithDescription(Description, Lifetime)
      );
    }
    /// <summary>
    /// The default check looks for a file named exactly as typed, with no extension added;
    /// subclasses append their own extension.
    /// </summary>
    protected virtual (string text, IconModel icon, ValidationStates state) ValidateItemExistence([NotNull] string name)
    {
      if (Location.Combine(name).ExistsFile)
        return (Strings.ItemWithName_AlreadyExists_Text.Format(name.NON_LOCALIZABLE()), null, ValidationStates.Error);
      return (string.Empty.NON_LOCALIZABLE(), null, ValidationStates.Ok);
    }
    private (string text, IconModel icon, ValidationStates state) Validate(string name)
    {
      // Because the result is compared with false, a missing language or language service skips
      // the identifier check and falls through to the existence check.
      if (CSharpLanguage.Instance?.LanguageService()?.IsValidName(CLRDeclaredElementType.CLASS, name) == false)
        return (Strings.SpecifyAValidName_Text, null, ValidationStates.Error);
      return ValidateItemExistence(name);
    }
    private ValidationRuleWithProperty<string> ValidationRule(IViewableProperty<string> arg)
    {
      return new ValidationRuleWithProperty<string>(arg, Validate);
    }
  }
}
