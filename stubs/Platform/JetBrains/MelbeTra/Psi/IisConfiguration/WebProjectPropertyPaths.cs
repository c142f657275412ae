// Stand-in for the vendor platform's WebProjectPropertyPaths: where a web project's file keeps its
// server settings: the IIS Express properties of its first property group, and the web application
// flavour's properties of its ProjectExtensions (paths of element names from the root).
namespace JetBrains.MelbeTra.Psi.IisConfiguration
{
  public static class WebProjectPropertyPaths
  {
    private const string WebProjectProperties = "ProjectExtensions/VisualStudio/FlavorProperties/WebProjectProperties/";

    public const string UseIISExpressServerPath = "PropertyGroup/UseIISExpress";
    public const string IISExpressSSLPortPath = "PropertyGroup/IISExpressSSLPort";
    public const string IISExpressAnonymousAuthenticationPath = "PropertyGroup/IISExpressAnonymousAuthentication";
    public const string IISExpressWindowsAuthenticationPath = "PropertyGroup/IISExpressWindowsAuthentication";
    public const string IISExpressUseClassicPipelineModePath = "PropertyGroup/IISExpressUseClassicPipelineMode";
    public const string UseIISServerPath = WebProjectProperties + "UseIIS";
    public const string IISUrlPath = WebProjectProperties + "IISUrl";
    public const string DevelopmentServerPort = WebProjectProperties + "DevelopmentServerPort";
    public const string OverrideIISAppRootUrlPath = WebProjectProperties + "OverrideIISAppRootUrl";
    public const string IISAppRootUrlPath = WebProjectProperties + "IISAppRootUrl";
    public const string NTLMAuthenticationPath = WebProjectProperties + "NTLMAuthentication";
    public const string UseCustomServerPath = WebProjectProperties + "UseCustomServer";
    public const string CustomServerUrlPath = WebProjectProperties + "CustomServerUrl";
  }
}
