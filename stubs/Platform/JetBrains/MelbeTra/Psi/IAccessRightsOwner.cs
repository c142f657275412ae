// Stand-in for the vendor platform's IAccessRightsOwner: an element whose modifiers give it access rights.
namespace JetBrains.MelbeTra.Psi
{
  public interface IAccessRightsOwner
  {
    AccessRights GetAccessRights();
  }
}
