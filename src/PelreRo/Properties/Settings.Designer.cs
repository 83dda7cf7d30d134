namespace PelreRo.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        #region Singleton implementation

        /// <summary>
        /// 获取唯一实例 (Get singleton instance)
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// 初始化配置设置类的新实例 (Initializes a new instance of the Settings class)
        /// </summary>
        public Settings() {
        }

        #endregion

        #region Private fields

        /// <summary>
        /// 默认配置实例 (Default settings instance)
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        #endregion
    }
}
