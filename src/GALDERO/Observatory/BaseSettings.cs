using System;
using System.Net.Http;
using Observatory.Framework;
using Observatory.Framework.Interfaces;
using System.Text.Json.Serialization;

namespace GALDERO.Observatory
{
    public abstract class BaseSettings
    {
        internal IObservatoryCore core;
        internal HttpClient client;
        internal Logger logger;
        
        protected string ShortName;
        protected string URLKey;
        protected string Version;
        protected string logFolder;
        protected virtual string _logName { get => "_logname.log"; }

        /// <summary>
        /// Initialise the object with the provided inputs.
        /// </summary>
        /// <param name="theCore"></param>
        /// <param name="theClient"></param>
        /// <param name="theShortName"></param>
        /// <param name="theURLKey"></param>
        /// <param name="theVersion"></param>
        /// <param name="theDataLoaction"></param>
        public void Initialise(IObservatoryCore theCore, HttpClient theClient, string theShortName, string theURLKey, string theVersion, string theDataLoaction)
        {
            core = theCore;
            client = theClient;
            ShortName = theShortName;
            URLKey = theURLKey;
            Version = theVersion;
            logFolder = theDataLoaction;
            DataDirectory = theDataLoaction;
        }

        [JsonIgnore]
        [SettingIgnore]
        public string LogfileLocation
        {
            get
            {
                return System.IO.Path.Combine(logFolder, _logName);
            }
        }

        [SettingIgnore]
        public string DataDirectory { get; set; }

        /// <summary>
        /// Automatically install updates to plugins controlled by this handler.
        /// </summary>
        /// <example>
        /// // Get the current value.
        /// bool installUpdates = InstallUpdates;
        /// // Set the value.
        /// InstallUpdates = true;
        /// </example>
        public virtual bool InstallUpdates { get; set; }

        /// <summary>
        /// Automatically install beta/alpha versions of plugins controlled by this handler.
        /// </summary>
        /// <example>
        /// // Get the current value.
        /// bool installBetas = InstallBetas;
        /// // Set the value.
        /// InstallBetas = true;
        /// </example>
        public virtual bool InstallBetas { get; set; }

        /// <summary>
        /// Open the location of the plugin's data folder and log file in file explorer.
        /// </summary>
        protected void OpenPluginFolder()
        {
            var psi = new System.Diagnostics.ProcessStartInfo();
            psi.FileName = logFolder;
            psi.UseShellExecute = true;
            System.Diagnostics.Process.Start(psi);
        }

        [SettingIgnore]
        public virtual int ZoomLevel { get; set; }

        [SettingIgnore]
        public virtual int PopoutOpacity { get; set; }

        [SettingIgnore]
        public BaseThemeSettings ThemeSettings { get; set; }
    }
}
