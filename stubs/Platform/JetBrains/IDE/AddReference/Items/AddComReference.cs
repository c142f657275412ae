// Stand-in for the vendor platform's AddComReference: a COM component chosen in the add-reference dialog.
namespace JetBrains.IDE.AddReference.Items
{
  public class AddComReference
  {
  }
}
