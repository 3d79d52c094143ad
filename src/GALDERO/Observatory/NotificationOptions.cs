using Observatory.Framework;

namespace GALDERO.Observatory
{
    public class NotificationOptions
    {
        public NotificationOptions()
        {
            Popup = true;
            Voice = true;
            Plugin = false;
        }

        public bool Popup { get; set; }
        public bool Voice { get; set; }
        public bool Plugin { get; set; }

        // Returns true if any option is selected
        [System.Text.Json.Serialization.JsonIgnore]
        public bool Any { get => Popup || Voice || Plugin; }
        [System.Text.Json.Serialization.JsonIgnore]
        public NotificationRendering Rendering { get => (Popup ? NotificationRendering.NativeVisual : 0) | (Voice ? NotificationRendering.NativeVocal : 0) | (Plugin ? NotificationRendering.PluginNotifier : 0); }

        /// <summary>
        /// Or with other NotificationOptions and store back into this instance
        /// </summary>
        /// <param name="other">The other NotificationOptions</param>
        public void Or(NotificationOptions other)
        {
            Popup |= other.Popup;
            Voice |= other.Voice;
            Plugin |= other.Plugin;
        }
    }
}
