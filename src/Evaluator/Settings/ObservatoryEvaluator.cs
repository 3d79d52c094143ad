/*
 * Holds notification defaults for the evaluator, a resource accessor that builds one shared
 * ResourceManager on first use and reads icons through it or from the assembly manifest, and the
 * interfaces and enums that the plugin UI and evaluation code share. The static resource helpers
 * are chained: type handle to Type, to Assembly, to ResourceManager, to a named object.
 */
namespace Evaluator.Settings {
    public class NotificationSettings {
        /// <summary>
        /// Each of the four option groups gets its own fresh NotificationOptions instance, so
        /// changing one never changes another. Only the two persistent groups then have channels
        /// switched off: DSSPersistent loses voice and plugin output, and AlwaysPersistent also
        /// loses popups. The other two keep the defaults that NotificationOptions sets.
        /// </summary>
        public NotificationSettings() {
            BodiesWorthMapping = new global::GALDERO.Observatory.NotificationOptions();
            EfficientRoute = new global::GALDERO.Observatory.NotificationOptions();
            DSSPersistent = new global::GALDERO.Observatory.NotificationOptions();
            DSSPersistent.Voice = false;
            DSSPersistent.Plugin = false;
            AlwaysPersistent = new global::GALDERO.Observatory.NotificationOptions();
            AlwaysPersistent.Voice = false;
            AlwaysPersistent.Plugin = false;
            AlwaysPersistent.Popup = false;
            // The position pair starts at 80 and 25; any caller can overwrite it through the
            // public setters.
            PersistentPositionX = 80;
            PersistentPositionY = 25;
        }
        public global::GALDERO.Observatory.NotificationOptions BodiesWorthMapping {
            get;
            set;
        }
        public global::GALDERO.Observatory.NotificationOptions EfficientRoute {
            get;
            set;
        }
        public global::GALDERO.Observatory.NotificationOptions DSSPersistent {
            get;
            set;
        }
        public global::GALDERO.Observatory.NotificationOptions AlwaysPersistent {
            get;
            set;
        }
        public int PersistentPositionX {
            get;
            set;
        }
        public int PersistentPositionY {
            get;
            set;
        }
    }
}
namespace Evaluator.Properties {
    [global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal class Resources {
        /// <summary>
        /// Stays null until ResourceManager is first read, then holds that one instance for every
        /// later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null by default; ResourceManager treats a null culture as the current UI culture, so
        /// lookups follow the thread's UI language unless Culture is set.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                if (resourceMan == null) {
                    // The base name comes from the Module1.bf lookup, and the assembly is the one
                    // that declares Resources, reached through the helper methods below.
                    resourceMan = CreateResourceManager(Module1.bf<string>(2147374708), GetAssembly(GetTypeFromHandle(typeof(global::Evaluator.Properties.Resources).TypeHandle)));
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static global::System.Drawing.Icon AppIcon {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Goes through the shared ResourceManager, so the first read of AppIcon also
                // creates the manager. A missing resource gives a null object, and the cast then
                // yields a null Icon.
                return ((global::System.Drawing.Icon)(GetResourceObject(ResourceManager, Module1.bg<string>(-1830576085), resourceCulture)));
            }
        }
        internal static global::System.Drawing.Icon ev {
            get {
                // Builds a new Icon from the embedded "ev.ico" stream on every read, with no
                // caching. If that manifest resource is absent, the stream is null and the Icon
                // constructor throws.
                return new global::System.Drawing.Icon(GetAssembly(GetTypeFromHandle(typeof(global::Evaluator.Properties.Resources).TypeHandle)).GetManifestResourceStream("ev.ico"));
            }
        }
        internal static global::System.Type GetTypeFromHandle(global::System.RuntimeTypeHandle handle) {
            return global::System.Type.GetTypeFromHandle(handle);
        }
        internal static global::System.Reflection.Assembly GetAssembly(global::System.Type type) {
            return type.Assembly;
        }
        internal static global::System.Resources.ResourceManager CreateResourceManager(string baseName, global::System.Reflection.Assembly assembly) {
            return new global::System.Resources.ResourceManager(baseName, assembly);
        }
        internal static object GetResourceObject(global::System.Resources.ResourceManager manager, string name, global::System.Globalization.CultureInfo culture) {
            return manager.GetObject(name, culture);
        }
    }
}
namespace GALDERO.Observatory {
    /// <summary>
    /// Adds UpdateUI to a type that already has to be both an Observatory worker and an Observatory
    /// plugin.
    /// </summary>
    internal interface IObservatoryWorkerExtended : global::Observatory.Framework.Interfaces.IObservatoryWorker, global::Observatory.Framework.Interfaces.IObservatoryPlugin {
        void UpdateUI();
    }
    internal interface IUISettings {
        int ZoomLevel {
            get;
            set;
        }
    }
    /// <summary>
    /// Declared from least to most detail, so the underlying values rise from Error = 0 to Debug =
    /// 3.
    /// </summary>
    public enum LogLevel {
        Error,
        Info,
        Verbose,
        Debug,
    }
    /// <summary>
    /// Names the symbol kinds the plugin can show. The body-type codes, the filter states and the
    /// warning levels all sit in this one enum.
    /// </summary>
    public enum OutputSymbol {
        WorthMapping,
        NotWorthMapping,
        Mapped,
        Terraformable,
        IsHighValue,
        IsLandable,
        HasBiologicals,
        HasVolcanism,
        WasDiscovered,
        WasMapped,
        WasFootfalled,
        NextBody,
        FilterDefault,
        FilterMapped,
        FilterAll,
        FilterDefaultSelected,
        FilterMappedSelected,
        FilterAllSelected,
        BioInsightsPersonalCodex,
        BioInsightsGalacticCodex,
        BioInsightsMarked,
        BioInsightsHighValue,
        ICY,
        RIB,
        HMC,
        MR,
        ROCKY,
        GG1,
        GG2,
        GG3,
        GG4,
        GG5,
        GGWL,
        GGAL,
        WW,
        STAR,
        HRGG,
        HGG,
        ELW,
        WG,
        AW,
        OK,
        Warn0,
        Warn1,
        Alert,
        PluginWorthVisiting,
        BodiesAllScanned,
        BodiesNotAllScanned,
    }
    /// <summary>
    /// Says how a symbol's content is given, for example as plain text, an image, or an inline
    /// Base64-encoded SVG or PNG.
    /// </summary>
    public enum SymbolContentType {
        Unknown,
        Text,
        Image,
        BuiltIn,
        None,
        ThemeImage,
        Base64SVG,
        Base64PNG,
    }
    public enum UIAlertType {
        None,
        UpdateAvailable,
        UpdateDownloaded,
        ReadAllCompleted,
        ReadAllCancelled,
        UpdateInstalled,
        PluginInstalled,
    }
    /// <summary>
    /// Internal and WebApp each use a separate bit, so they can be combined: Internal | WebApp is
    /// 3. All is 65535, which sets the low 16 bits, so All &amp; WebApp is 2.
    /// </summary>
    public enum UIFileInterfaces {
        None = 0,
        Internal = 1,
        WebApp = 2,
        All = 65535,
    }
    public enum UIFileType {
        CSS,
        JS,
    }
    /// <summary>
    /// Reports the outcome of an update check; its two non-None names match alert kinds in
    /// UIAlertType.
    /// </summary>
    public enum VersionCheckerResult {
        None,
        UpdateAvailable,
        UpdateDownloaded,
    }
}
namespace Evaluator {
    public enum TransportMode {
        Ship,
        SRV,
        OnFoot,
    }
    public enum UIFilter {
        Default,
        MappingOnly,
        All,
    }
}
