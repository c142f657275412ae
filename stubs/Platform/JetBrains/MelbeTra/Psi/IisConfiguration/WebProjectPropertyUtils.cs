// Stand-in for the vendor platform's WebProjectPropertyUtils: the server settings of a web project's
// file: which server runs it (IIS Express, IIS or a custom one) and its URL and port.
using System.Xml.Linq;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.MelbeTra.Psi.IisConfiguration
{
  public static class WebProjectPropertyUtils
  {
    public const int DefaultWebPort = 8080;

    public static bool UseIISExpress(XDocument document) => XDocumentUtils.GetBoolValue(document, WebProjectPropertyPaths.UseIISExpressServerPath);
    public static bool UseIIS(XDocument document) => XDocumentUtils.GetBoolValue(document, WebProjectPropertyPaths.UseIISServerPath) && !UseIISExpress(document);
    public static bool UseCustomServer(XDocument document) => XDocumentUtils.GetBoolValue(document, WebProjectPropertyPaths.UseCustomServerPath);

    public static bool UseIISExpress(IProjectMark projectMark) => projectMark.Location.ExistsFile && UseIISExpress(XDocument.Load(projectMark.Location.FileAccessPath));

    public static string GetIISUrl(XDocument document) => XDocumentUtils.GetValue(document, WebProjectPropertyPaths.IISUrlPath, null);

    public static int? GetDevelopmentServerPort(XDocument document) =>
      int.TryParse(XDocumentUtils.GetValue(document, WebProjectPropertyPaths.DevelopmentServerPort), out var port) ? port : null;

    /// <summary>The URL, or the local one of the port (the default web port without one).</summary>
    public static string GetIISUrlOrDefault(string url, int? port) => !string.IsNullOrEmpty(url) ? url : $"http://localhost:{port ?? DefaultWebPort}/";

    /// <summary>The IIS URL of the project's file, null without one.</summary>
    public static string GetIISUrl(this IProjectMark projectMark) =>
      projectMark.Location.ExistsFile ? GetIISUrl(XDocument.Load(projectMark.Location.FileAccessPath)) : null;
  }
}
