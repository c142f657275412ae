// Stand-in for the vendor platform's FileContentReplacingTestMethodGenerator: a generator of tests
// that writes the content it gets for a test generation in place of the test file's whole text.
using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  public abstract class FileContentReplacingTestMethodGenerator : ITestMethodGenerator
  {
    protected readonly Lifetime myLifetime;
    private readonly IPsiServices myPsiServices;

    protected FileContentReplacingTestMethodGenerator(string text, string providerName, Lifetime lifetime, IShellLocks locks, IPsiServices psiServices)
    {
      Text = text;
      ProviderName = providerName;
      myLifetime = lifetime;
      myPsiServices = psiServices;
    }

    public string Text { get; }
    public string ProviderName { get; }
    public string CheckboxLabel => Text;
    public string ComboboxItemLabel => ProviderName;

    public abstract bool IsAvailable();

    protected abstract Task<string> GetNewFileContent(ITestGenerationContext ctx);

    /// <summary>Writes the generated content in place of the test file's text.</summary>
    public async Task Generate(ITestGenerationContext ctx)
    {
      var content = await GetNewFileContent(ctx);
      using (WriteLockCookie.Create())
        ctx.TestDocument.SetText(content);
      myPsiServices.Files.CommitAllDocuments();
    }
  }
}
