// Stand-in for the vendor platform's ILicensedEntity: a product or feature that a licence covers.
namespace JetBrains.Application.License2
{
  public interface ILicensedEntity
  {
  }
}
