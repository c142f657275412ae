// Stand-in for the vendor platform's ApplicationHostDetails: the names that the host's folders are
// made of: those of the running host program (Default), and those of the folder that the company's
// hosts share (Camel).
namespace JetBrains.Application.BuildScript
{
  public sealed class ApplicationHostDetails
  {
    public static readonly ApplicationHostDetails Default = new ApplicationHostDetails(CompanyOfEntryAssembly,
      System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "Host");

    public static readonly ApplicationHostDetails Camel = new ApplicationHostDetails(CompanyOfEntryAssembly, "Shared");

    private static string CompanyOfEntryAssembly =>
      System.Reflection.CustomAttributeExtensions.GetCustomAttribute<System.Reflection.AssemblyCompanyAttribute>(System.Reflection.Assembly.GetEntryAssembly() ?? typeof(ApplicationHostDetails).Assembly)?.Company ?? "";

    public ApplicationHostDetails(string companyName, string hostFolderName)
    {
      CompanyName = companyName;
      HostFolderName = hostFolderName;
    }

    public string CompanyName { get; }
    public string HostFolderName { get; }
  }
}
