/*
 * Models one Objective-C class as a name, a base-class name and two lists that start empty and are
 * filled after construction. Outlets each carry a name, a type and a collection flag. Actions each
 * carry a name and an ordered parameter list. Actions and their parameters compare by value, so an
 * action read twice can be recognised as the same one by its name and its parameters taken in
 * order.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop
{
  public class NSObjectTypeModel
  {
    /// <summary>
    /// Only the property is read-only; the list itself is mutable, and parsers append to it after
    /// the model is built.
    /// </summary>
    [NotNull] public List<IBOutletModel> Outlets { get; }
      = new List<IBOutletModel>();

    [NotNull] public List<IBActionModel> Actions { get; }
      = new List<IBActionModel>();

    public NSTypeName Name { get; }
    public NSTypeName BaseName { get; }

    public NSObjectTypeModel(NSTypeName name, NSTypeName baseName)
    {
      Name = name;
      BaseName = baseName;
    }

    public class IBOutletModel
    {
      [NotNull] public string Name { get; }

      public NSTypeName TypeName { get; }
      /// <summary>
      /// When true the outlet holds an array, and the Objective-C parser then stores the element
      /// type in TypeName, not the array type.
      /// </summary>
      public bool IsCollection { get; }

      public IBOutletModel([NotNull] string name, NSTypeName typeName, bool isCollection)
      {
        Name = name;
        TypeName = typeName;
        IsCollection = isCollection;
      }
    }

    public class IBActionModel : IEquatable<IBActionModel>
    {
      [NotNull] public string Name { get; }

      /// <summary>
      /// Order matters, because Equals compares parameters position by position.
      /// </summary>
      [NotNull] public List<IBActionParameterModel> Parameters { get; } = new List<IBActionParameterModel>();

      public IBActionModel([NotNull] string name)
      {
        Name = name;
      }

      /// <summary>
      /// Two actions are equal when their names match and both parameter lists have the same length
      /// with equal entries at each index. For example, move: with one parameter (null, b,
      /// UIButton) equals another move: only if that one's single parameter has the same label,
      /// name and type.
      /// </summary>
      public bool Equals(IBActionModel other)
      {
        if (ReferenceEquals(null, other)) return false;
        if (ReferenceEquals(this, other)) return true;
        if (Name != other.Name)
          return false;
        if (Parameters.Count != other.Parameters.Count)
          return false;
        for (var i = 0; i < Parameters.Count; i++)
        {
          if (!Parameters[i].Equals(other.Parameters[i]))
            return false;
        }

        return true;
      }

      public override bool Equals(object obj)
      {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Requires the exact runtime type, so an instance of a derived class never equals a base
        // instance.
        if (obj.GetType() != GetType()) return false;
        return Equals((IBActionModel) obj);
      }

      public override int GetHashCode()
      {
        unchecked
        {
          return (Name.GetHashCode() * 397) ^ Parameters.GetHashCode();
        }
      }
    }

    public class IBActionParameterModel : IEquatable<IBActionParameterModel>
    {
      /// <summary>
      /// Null for the parameter that follows the method name directly; later parameters carry their
      /// selector label.
      /// </summary>
      [CanBeNull] public string Label { get; }
      [NotNull] public string Name { get; }
      public NSTypeName TypeName { get; }

      public IBActionParameterModel([CanBeNull] string label, [NotNull] string name, NSTypeName typeName)
      {
        Label = label;
        Name = name;
        TypeName = typeName;
      }

      public bool Equals(IBActionParameterModel other)
      {
        if (ReferenceEquals(null, other)) return false;
        if (ReferenceEquals(this, other)) return true;
        // String == treats two null labels as equal, so label-less first parameters match each
        // other.
        return Label == other.Label && Name == other.Name && TypeName.Equals(other.TypeName);
      }

      public override bool Equals(object obj)
      {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((IBActionParameterModel) obj);
      }

      public override int GetHashCode()
      {
        unchecked
        {
          // A null label contributes 0, which keeps the hash consistent with Equals for label-less
          // parameters.
          var hashCode = Label != null ? Label.GetHashCode() : 0;
          hashCode = (hashCode * 397) ^ Name.GetHashCode();
          hashCode = (hashCode * 397) ^ TypeName.GetHashCode();
          return hashCode;
        }
      }
    }
  }
}
