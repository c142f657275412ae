// Stand-in for the vendor build system's ApplicationPackage: a package of the application, by its id.
namespace JetBrains.Application.BuildScript.Application
{
  public sealed class ApplicationPackage
  {
    public ApplicationPackage(string id) => Id = id;

    public string Id { get; }

    public override string ToString() => Id;
  }
}
