// Stand-in for the vendor platform's model of a changed signature: the owner's parameters, reordered,
// renamed, retyped, added and removed (the stand-in code model finds no other members of the owner's hierarchy).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.MelbeTra.Refactorings.ChangeSignature
{
  public class ClrChangeSignatureModel
  {
    private readonly List<ClrChangeSignatureParameter> myParameters;

    private ClrChangeSignatureModel(IParametersOwner owner)
    {
      Name = owner.ShortName;
      ReturnTypeName = owner.ReturnType?.GetPresentableName(owner.PresentationLanguage) ?? "";
      myParameters = owner.Parameters.Select((parameter, index) => new ClrChangeSignatureParameter(parameter, index)).ToList();
      AllParametersOwners = new[] { new DeclaredElementInstanceSlim<IParametersOwner>(owner) };
    }

    public static ClrChangeSignatureModel CreateModel(IParametersOwner owner, IDataContext context) => owner == null ? null : new ClrChangeSignatureModel(owner);

    public bool IsValid => AllParametersOwners.All(instance => instance.Element.IsValid());
    public string Name { get; }
    public string ReturnTypeName { get; }
    public ClrChangeSignatureParameter[] ChangeSignatureParameters => myParameters.ToArray();
    public IReadOnlyList<DeclaredElementInstanceSlim<IParametersOwner>> AllParametersOwners { get; }

    public void RemoveAt(int index) => myParameters.RemoveAt(index);

    /// <summary>Inserts a new parameter at the index and gives back where it stands.</summary>
    public int Add(int index)
    {
      myParameters.Insert(index, new ClrChangeSignatureParameter(null, -1));
      return index;
    }

    public void MoveUp(int index)
    {
      (myParameters[index - 1], myParameters[index]) = (myParameters[index], myParameters[index - 1]);
    }

    /// <summary>Checks a type's name as written; an empty name is an error.</summary>
    public (string, ValidationStates) ValidateTypeName(string typeName, bool allowVoid) =>
      string.IsNullOrWhiteSpace(typeName) ? ("Type name is empty", ValidationStates.Error) : (null, ValidationStates.Ok);
  }
}
