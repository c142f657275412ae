using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using JetBrains.Application.I18n;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace Rider.SqlProj.Worker.Resources
{
    [DebuggerNonUserCode]
    public static class Strings
    {
        private static readonly ILogger ourLog = Logger.GetLogger("Rider.SqlProj.Worker.Resources.Strings");

        private static Lazy<JetResourceManager> ourResourceManager = null;

        static Strings()
        {
            CultureContextComponent.Instance.WhenNotNull(Lifetime.Eternal, (lifetime, instance) =>
            {
                lifetime.Bracket(() =>
                    {
                        ourResourceManager = new Lazy<JetResourceManager>(() =>
                            instance.CreateResourceManager("Rider.SqlProj.Worker.Resources.Strings", typeof(Strings).Assembly));
                    },
                    () =>
                    {
                        ourResourceManager = null;
                    });
            });
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static JetResourceManager ResourceManager
        {
            get
            {
                var resourceManager = ourResourceManager;
                return resourceManager == null ? ErrorJetResourceManager.Instance : resourceManager.Value;
            }
        }
        
        public static string SqlProj_InvalidTargetPlatform => ResourceManager.GetString("SqlProj_InvalidTargetPlatform");
            
        public static string SqlProj_ProjectUpdateInProgress => ResourceManager.GetString("SqlProj_ProjectUpdateInProgress");
            
        public static string SqlProj_ProjectIsClosed => ResourceManager.GetString("SqlProj_ProjectIsClosed");
            
        public static string SqlProj_ProjectIsNotReady => ResourceManager.GetString("SqlProj_ProjectIsNotReady");
            
        public static string SqlProj_UnexpectedErrorOnProjectUpdate => ResourceManager.GetString("SqlProj_UnexpectedErrorOnProjectUpdate");
            
        public static string SqlProj_SsdtLoadingFailed => ResourceManager.GetString("SqlProj_SsdtLoadingFailed");
            
        public static string SqlProj_UnexpectedErrorOnCompare => ResourceManager.GetString("SqlProj_UnexpectedErrorOnCompare");
            
        public static string SqlProj_UnexpectedErrorOnProjectModelPopulation => ResourceManager.GetString("SqlProj_UnexpectedErrorOnProjectModelPopulation");
            
        public static string SqlProj_VariableAlreadyExists => ResourceManager.GetString("SqlProj_VariableAlreadyExists");
            
        public static string SqlProj_IncorrectGuidInScmp => ResourceManager.GetString("SqlProj_IncorrectGuidInScmp");
            
        public static string SqlProj_CheckScmpProperlyFormed => ResourceManager.GetString("SqlProj_CheckScmpProperlyFormed");
            
        public static string SqlProj_DeploymentScriptTransformationError => ResourceManager.GetString("SqlProj_DeploymentScriptTransformationError");
            
        public static string SqlProj_SchemaCompare_Option_IncludeCompositeObjects => ResourceManager.GetString("SqlProj_SchemaCompare_Option_IncludeCompositeObjects");
    }
}
