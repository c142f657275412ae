// Stand-in for the vendor build system's DeployedFilesNamingScheme: names the files that the build
// deploys, from the company's name, the product's names, its version and the extension, joined by
// dots.
using System.Collections.Generic;
using JetBrains.Application.BuildScript;

namespace JetBrains.Application.Deploy
{
  public sealed class DeployedFilesNamingScheme
  {
    public DeployedFilesNamingScheme(string companyName) => Company = companyName;

    public string Company { get; }

    public FileName CompanyName() => new FileName(new List<string> { Company }, null);

    public sealed class FileName
    {
      private readonly List<string> myParts;
      private readonly string myExtension;

      internal FileName(List<string> parts, string extension)
      {
        myParts = parts;
        myExtension = extension;
      }

      public FileName Name(string name) => new FileName(new List<string>(myParts) { name }, myExtension);
      public FileName FullMarketingVersion() => Name(GlobalDefines.FullMarketingVersionStringWithoutSpaces);
      public FileName Extension(string extension) => new FileName(myParts, extension);

      public string Render() => string.Join(".", myParts) + (string.IsNullOrEmpty(myExtension) ? "" : "." + myExtension);
    }
  }
}
