// Stand-in for the vendor platform's query of whether a property holds a value, asked as the
// method HasValue(); a property's own HasValue property (IReadonlyProperty) hides it where it is
// read without a call.
namespace JetBrains.Collections.Viewable
{
  public interface IPropertyValueQuery
  {
    bool HasValue();
  }
}
