using Observatory.Framework;
using Observatory.Framework.Files.Journal;
using Observatory.Framework.Files.ParameterTypes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text.Json;

namespace GALDERO.Observatory
{
    public abstract class BaseWorker : global::Observatory.Framework.Interfaces.IObservatoryPlugin
    {
        /// <summary>
        /// Property returning this.GetType().Assembly.GetName().Version as a string.
        /// </summary>
        public string Version => this.GetType().Assembly.GetName().Version.ToString();

        /// <summary>
        /// Property returning this.GetType().Assembly.GetName().Version.
        /// </summary>
        public System.Version GetVersion {
            get
            {
                return this.GetType().Assembly.GetName().Version;
            }
        }

        /// <summary>
        /// The friendly name of the plugin to be displayed to the user.
        /// </summary>
        public virtual string Name {
            get { return "Override Me!"; }
        }

        /// <summary>
        /// A name for the plugin that will be recognised internally to disambiguate it from any other plugins.
        /// </summary>
        public virtual string ShortName {
            get { return "BaseWorker"; }
        }

        /// <summary>
        /// Key word used in PluginUI tab urls.
        /// </summary>
        public virtual string URLKey {
            get
            {
                return "<url></url>";
            }
        }

        /// <summary>
        /// PluginUI.UIType for the expected plugin UI display.
        /// </summary>
        public virtual PluginUI.UIType PluginUIType
        {
            get { return PluginUI.UIType.Basic; }
        }

        protected ObservableCollection<object> GridCollection;

        protected HttpClient httpClient;
        protected global::Observatory.Framework.PluginUI pluginUI;
        protected global::Observatory.Framework.Interfaces.IObservatoryCore Core;
        protected Logger logger;

        public Dictionary<Guid, Version> SeenPlugins { get => seenPlugins; }
        protected Dictionary<Guid, Version> seenPlugins;

        private BaseSettings settings;

        #region UI elements
        public virtual object Settings
        {
            get { return settings; }
            set { settings = (BaseSettings)value; }
        }

        public global::Observatory.Framework.PluginUI PluginUI
        {
            get { return pluginUI; }
        }

        private global::Observatory.Framework.AboutInfo _aboutInfo;
        public virtual AboutInfo AboutInfo
        {
            get { return _aboutInfo; }
        }
        #endregion

        public virtual void SetLoggerLevel(LogLevel level)
        {
            logger.LogLevel = level;
        }

        public virtual void JournalEvent<TJournal>(TJournal journal) where TJournal : JournalBase { }

        /// <summary>
        /// Loads base plugin outputs.
        /// </summary>
        /// <param name="observatoryCore"></param>
        public virtual void Load(global::Observatory.Framework.Interfaces.IObservatoryCore observatoryCore)
        {
            if (logger == null)
            {
                logger = new Logger();
            }

            Core = observatoryCore;
            httpClient = Core.HttpClient;

            if (PluginUIType == PluginUI.UIType.Basic)
            {
                GridCollection = new ObservableCollection<object>();
                Output.OutputGrid grid = new Output.OutputGrid();
                GridCollection.Add(grid);
                pluginUI = new global::Observatory.Framework.PluginUI(GridCollection);
            }
            else if (PluginUIType == PluginUI.UIType.None)
            {
                pluginUI = new global::Observatory.Framework.PluginUI(PluginUI.UIType.None, null);
            }
        }

        public virtual void LogMonitorStateChanged(LogMonitorStateChangedEventArgs args)
        {
            logger.WriteLog($"LogMonitorStateChanged: NewState: {args.NewState} PreviousState: {args.PreviousState} Starting: {Core.IsLogMonitorBatchReading}");

            if (args.NewState.HasFlag(LogMonitorState.Batch) && !args.PreviousState.HasFlag(LogMonitorState.Batch))
            {
                // Started read all.
                StartedReadAll(args);
            }
            else if (args.NewState.HasFlag(LogMonitorState.PreRead) && !args.PreviousState.HasFlag(LogMonitorState.PreRead))
            {
                // Started pre read.
                StartedPreRead(args);
            }
            else if (args.PreviousState.HasFlag(LogMonitorState.Batch) && !args.NewState.HasFlag(LogMonitorState.Batch))
            {
                if (args.NewState.HasFlag(LogMonitorState.Realtime) || args.NewState.HasFlag(LogMonitorState.Idle))
                {
                    // Finished read all.
                    FinishedReadAll(args);
                }
            }
            else if (args.PreviousState.HasFlag(LogMonitorState.PreRead) && !args.NewState.HasFlag(LogMonitorState.PreRead))
            {
                if (args.NewState.HasFlag(LogMonitorState.Realtime) || args.NewState.HasFlag(LogMonitorState.Idle))
                {
                    // Finished pre read.
                    FinishedPreRead(args);
                }
            }
        }

        /// <summary>
        /// Fired when starting a Log Monitor read all.
        /// </summary>
        /// <param name="args">The <see cref="LogMonitorStateChangedEventArgs"/>.</param>
        public virtual void StartedReadAll(LogMonitorStateChangedEventArgs args) { }

        /// <summary>
        /// Fired when finished a Log Monitor read all.
        /// </summary>
        /// <param name="args">The <see cref="LogMonitorStateChangedEventArgs"/>.</param>
        public virtual void FinishedReadAll(LogMonitorStateChangedEventArgs args) { }

        /// <summary>
        /// Fired when the Log Monitor starts a pre-read.
        /// </summary>
        /// <param name="args">The <see cref="LogMonitorStateChangedEventArgs"/>.</param>
        public virtual void StartedPreRead(LogMonitorStateChangedEventArgs args) { }

        /// <summary>
        /// Fired when the Log Monitor finished a pre-read.
        /// </summary>
        /// <param name="args">The <see cref="LogMonitorStateChangedEventArgs"/>.</param>
        public virtual void FinishedPreRead(LogMonitorStateChangedEventArgs args) { }

        /// <summary>
        /// Triggered by an external program or the Observatory Core to exchange information.
        /// </summary>
        /// <param name="sender">The <see cref="MessageSender"/> of the message.</param>
        /// <param name="messageArgs">The <see cref="PluginMessage"/> containing a payload.</param>
        public virtual void HandlePluginMessage(
            global::Observatory.Framework.MessageSender sender,
            PluginMessage messageArgs)
        {

        }

        /// <summary>
        /// Implemented in order to receive notification click events
        /// </summary>
        /// <param name="args">The <see cref="NotificationArgs" /> originally sent to Core.</param>
        /// <returns>Guid equal to the NotificationArgs.Guid property field.</returns>
        public virtual Guid SendNotification(NotificationArgs args)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Sends a Plugin Ready event.
        /// </summary>
        public virtual void ObservatoryReady()
        {
            Core.SendPluginMessage(
                this,
                new PluginMessage(
                    "PluginReady",
                    null,
                    null)
            );
            logger.WriteLog("ObservatoryReady: Finished.");
        }

        /// <summary>
        /// Processes the PluginReady message.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        public virtual void HandleReady(global::Observatory.Framework.MessageSender sender)
        {
            if (sender.Guid != Guid.Empty)
            {
                if (!seenPlugins.ContainsKey(sender.Guid))
                {
                    seenPlugins.Add(sender.Guid, new Version(sender.Version));
                }
                else
                {
                    logger.WriteLog($"{sender.ShortName} ({sender.FullName}/v{sender.Version}) is duplicate and will cause undefined behaviour.");
                }
            }
            else
            {
                logger.WriteLog($"{sender.ShortName} ({sender.FullName}/v{sender.Version}) doesn't support Guid.");
            }
        }

        protected BaseWorker()
        {
            seenPlugins = new Dictionary<Guid, Version>();

            _aboutInfo = new AboutInfo
            {
                FullName = "Open-source overlay with a system map and waypoints plotter.",
                ShortName = "XenoWorker",
                Description = "An Open-source overlay, with a system map and waypoints plotter.",
                AuthorName = "Sample Author",
                Links = new List<AboutLink>() {
                    new AboutLink("https://code.example/plugins/xenoworker", "GitHub Repository"),
                    new AboutLink("https://inara.cz/starsystem-alphainfo/current", "Alpha Info")
                }
            };
        }

        protected bool hasAllKeys(Dictionary<string, object> payload, List<string> args)
        {
            bool payloadAccepted = true;
            foreach (var arg in args)
            {
                if (!payload.ContainsKey(arg))
                {
                    payloadAccepted = false;
                    break;
                }
            }
            return payloadAccepted;
        }
    }
}
