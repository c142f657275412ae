// Stand-in for the vendor build system's CoreImages: the icons a launcher can be given.
namespace JetBrains.Application.BuildScript.Application
{
  public enum CoreImages
  {
    GenericProductIcon
  }
}
