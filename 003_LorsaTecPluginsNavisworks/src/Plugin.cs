using Autodesk.Navisworks.Api;
using LorsaTec.Conduit;
using System;
using System.Windows;

namespace LorsaTec.Plugins.Navisworks
{
    /// <summary>
    /// The plugin
    /// </summary>
    class Plugin
    {
        /// <summary>
        /// Singleton plugin instance
        /// </summary>
        private static Plugin instance = new Plugin();

        /// <summary>
        /// Returns the instance of the Plugin
        /// </summary>
        public static Plugin Instance => instance;

        /// <summary>
        /// Conduit
        /// </summary>
        public LorsaTec.Conduit.Conduit Conduit { get; }

        /// <summary>
        /// Parse the language code format into the three letter language code
        /// </summary>
        public static string GetApplicationLanguage(string languageCode)
        {
            // Maps the host's culture name to the code the conduit expects; cultures not listed
            // here fall through to "unknown".
            switch (languageCode)
            {
                case "en-US":
                    return "eng";
                case "de-DE":
                    return "deu";
                case "fr-FR":
                    return "fra";
                case "it-IT":
                    return "ita";
                case "es-ES":
                    return "spa";
                case "pl-PL":
                    return "pol";
                case "cs-CZ":
                    return "ces";
                case "pt-BR":
                    // Brazilian Portuguese and both Chinese scripts keep a region or script suffix
                    // instead of a bare three-letter code.
                    return "por-BR";
                case "zh-CN":
                    return "zho-Hans";
                case "zh-TW":
                    return "zho-Hant";
                case "ko-KR":
                    return "kor";
                case "ru-RU":
                    return "rus";
                case "ja-JP":
                    return "jpn";
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// Create the conduit for the host application
        /// </summary>
        private Plugin()
        {
            // Built once when the static singleton is first touched, so the host version and
            // language are read at that moment.
            ApplicationInfo applicationInfo = new ApplicationInfo(
                "Navisworks",
                Autodesk.Navisworks.Api.Application.Version.RuntimeMajor.ToString(),
                GetApplicationLanguage(Autodesk.Navisworks.Api.Application.Version.RuntimeLanguage),
                null
            );

            try
            {
                Conduit = new LorsaTec.Conduit.Conduit(applicationInfo);
            }
            catch (InitializationError e)
            {
                // On an initialization error Conduit stays null, and the pane then stays empty.
                MessageBox.Show(e.Message, "Could Not Initialize Plugin", MessageBoxButton.OK, MessageBoxImage.Error);
                // Shuts down the current WPF application, if the host runs one, after reporting the
                // error.
                System.Windows.Application.Current?.Shutdown();
            }
        }
    }
}
