/*
 * Pairs a checkbox with a model of two boolean properties. The selection property drives the
 * checkbox state, and two subscriptions tied to the given lifetime keep the enabled flag and the
 * checkbox's own Enabled property in step in both directions.
 */
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.Options
{
  public abstract class ScaffoldingGeneratorOption
  {
    public readonly string Id;
    public readonly ScaffoldingGeneratorOptionModel Model;
    public readonly BeCheckbox Control;

    public ScaffoldingGeneratorOption(Lifetime lifetime, string id, string description, ScaffoldingGeneratorOptionModel model)
    {
      Id = id;
      Model = model;
      Control = model
        .IsSelected
        .GetBeCheckBox(lifetime, description, model.IsEnabled.Value);

      Control.Enabled.Advise(lifetime, isEnabled =>
      {
        model.IsEnabled.SetValue(isEnabled);
      });

      model.IsEnabled.Change.Advise(lifetime, args =>
      {
        if (args.HasNew)
        {
          Control.Enabled.SetValue(args.New);
        }
      });
    }
  }
  
  public class ScaffoldingGeneratorOptionModel
  {
    public IProperty<bool> IsSelected { get; }
    public IProperty<bool> IsEnabled { get; }

    /// <summary>
    /// This constructor is internal, so only code in this assembly, such as the option subclasses,
    /// can create models.
    /// </summary>
    internal ScaffoldingGeneratorOptionModel(string id, bool isSelected, bool isEnabled)
    {
      // Property names carry the option id as a prefix; for example, id "X" gives "X.IsSelected"
      // and "X.IsEnabled".
      IsSelected = new Property<bool>(id + "." + nameof(IsSelected), isSelected);
      IsEnabled = new Property<bool>(id + "." + nameof(IsEnabled), isEnabled);
    }
  }
}
