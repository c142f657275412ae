// Stand-in for the vendor platform's resource manager used while no culture context exists: it
// answers each string with its own name.
namespace JetBrains.Application.I18n
{
  public sealed class ErrorJetResourceManager : JetResourceManager
  {
    public static readonly ErrorJetResourceManager Instance = new ErrorJetResourceManager();

    private ErrorJetResourceManager() : base(null) { }

    public override string GetString(string name) => name;
  }
}
