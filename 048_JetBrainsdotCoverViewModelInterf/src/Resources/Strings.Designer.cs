namespace JetBrains.dotCover.ViewModel.Interface.Resources
{
    using JetBrains.Application.I18n;
    using JetBrains.Lifetimes;
    
    
    /// <summary>
    ///   Implementation of Strings
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Strings
    {
        private static readonly JetBrains.Util.ILogger ourLog = JetBrains.Util.Logging.Logger.GetLogger("JetBrains.dotCover.ViewModel.Interface.Resources.Strings");
        
        private static global::System.Lazy<JetBrains.Application.I18n.JetResourceManager> ourResourceManager;
        
        static Strings()
        {
            JetBrains.Application.I18n.CultureContextComponent.Instance.Change.Advise(
                Lifetime.Eternal, 
                (args) => {
                JetBrains.Application.I18n.CultureContextComponent instance = (args.HasNew ? args.New : null);
                if ((instance != null))
                {
                    ourResourceManager = new System.Lazy<JetBrains.Application.I18n.JetResourceManager>(() => instance.CreateResourceManager("JetBrains.dotCover.ViewModel.Interface.Resources.Strings", typeof(Strings).Assembly));
                    return;
                }
                ourResourceManager = null;
            });
        }
        
        /// <summary>
        ///   Returns the ResourceManager based on current <see cref="CultureContextComponent">CurrentCulture</see> for Strings
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static JetResourceManager ResourceManager
        {
            get
            {
                var lazyManager = ourResourceManager;
                if ((lazyManager == null))
                    return ErrorJetResourceManager.Instance;
                return lazyManager.Value;
            }
        }
        
        public static string Choice(string format, params object[] args)
        {
            var formatter = ResourceManager.ChoiceFormatter;
            return (formatter != null)
                ? string.Format(formatter, format, args)
                : "???";
        }
        
        public static string DummyText
        {
            get
            {
                return ResourceManager.GetString("DummyText", null);
            }
        }
    }
}
