/*
 * Holds the editable user class name for creating a user class, seeded from the constructor
 * argument.
 */
#nullable enable
using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.Identity.UserClass.CreateUserClass;

public class CreateUserClassModel
{
    public IProperty<string> UserClassName { get; } = new Property<string>(nameof(UserClassName));

    public CreateUserClassModel(string userClassName)
    {
      UserClassName.SetValue(userClassName);
    }
}
