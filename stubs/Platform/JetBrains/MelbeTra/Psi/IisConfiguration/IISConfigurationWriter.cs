// Stand-in for the vendor platform's IISConfigurationWriter: writes the site of a project into IIS
// Express's applicationhost.config (the file as it is, else a copy of IIS Express's template): a site
// named after the project, its application in the project's folder, and the binding of its URL; an
// ASP.NET Core application runs through the ASP.NET Core module with its launcher and arguments.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.ProjectModel.Properties.WebSite.AspNetCore;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.MelbeTra.Psi.Web.Cache;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.IisConfiguration
{
  public sealed class IISConfigurationWriter
  {
    private readonly VirtualFileSystemPath myConfigPath;
    private readonly VirtualFileSystemPath myTemplatePath;

    public IISConfigurationWriter(VirtualFileSystemPath configPath, VirtualFileSystemPath templatePath)
    {
      myConfigPath = configPath;
      myTemplatePath = templatePath;
    }

    public bool WriteFor(IProjectMark projectMark, out string errorMessage)
    {
      var project = XDocument.Load(projectMark.Location.FileAccessPath);
      var url = WebProjectPropertyUtils.GetIISUrlOrDefault(WebProjectPropertyUtils.GetIISUrl(project), WebProjectPropertyUtils.GetDevelopmentServerPort(project));
      return Write(projectMark.Name, projectMark.Location.Parent.FullPath, url, "Clr4IntegratedAppPool", null, out errorMessage);
    }

    public bool WriteFor(AspNetCoreSettingsReader reader, WebConfigData webConfigData, out string errorMessage) =>
      Write(reader.AppId, reader.PhysicalPath?.FullPath ?? "", reader.ApplicationUrl, reader.ApplicationPoolName,
        new XElement("aspNetCore", new XAttribute("processPath", reader.LauncherPath), new XAttribute("arguments", reader.LauncherArguments),
          new XAttribute("hostingModel", reader.InProcessHostingModel ? "inprocess" : "outofprocess")), out errorMessage);

    private bool Write(string siteName, string physicalPath, string url, string applicationPool, XElement handlerSettings, out string errorMessage)
    {
      try
      {
        var source = File.Exists(myConfigPath.FullPath) ? myConfigPath : myTemplatePath;
        if (!File.Exists(source.FullPath))
        {
          errorMessage = $"Neither {myConfigPath} nor the template {myTemplatePath} exists";
          return false;
        }
        var document = XDocument.Load(source.FullPath);
        var sites = document.Root?.Element("system.applicationHost")?.Element("sites");
        if (sites == null)
        {
          errorMessage = "The configuration has no system.applicationHost/sites";
          return false;
        }
        var existing = sites.Elements("site").FirstOrDefault(s => (string)s.Attribute("name") == siteName);
        var id = existing != null ? (string)existing.Attribute("id")
          : (sites.Elements("site").Select(s => int.TryParse((string)s.Attribute("id"), out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
        existing?.Remove();
        var uri = new Uri(url);
        var site = new XElement("site", new XAttribute("name", siteName), new XAttribute("id", id),
          new XElement("application", new XAttribute("path", "/"), new XAttribute("applicationPool", applicationPool),
            new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath))),
          new XElement("bindings", new XElement("binding", new XAttribute("protocol", uri.Scheme), new XAttribute("bindingInformation", $"*:{uri.Port}:{uri.Host}"))));
        if (handlerSettings != null) site.Add(new XElement("system.webServer", handlerSettings));
        sites.Add(site);
        Directory.CreateDirectory(Path.GetDirectoryName(myConfigPath.FullPath)!);
        document.Save(myConfigPath.FullPath);
        errorMessage = null;
        return true;
      }
      catch (Exception e) when (e is IOException or UnauthorizedAccessException or System.Xml.XmlException or UriFormatException)
      {
        errorMessage = e.Message;
        return false;
      }
    }
  }
}
