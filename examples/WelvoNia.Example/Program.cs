/*
 * Reads the configuration, reports whether the game is installed and where, then prints the
 * translation file names for the language given as the first argument. The steps run in that order
 * against the working folder. With no argument the language is the empty string, which still goes
 * through the language model.
 */
using System;
using System.IO;
using WelvoNia.Common.Models;
using WelvoNia.Common.Services;
using WelvoNia.Services.Common.Log;

namespace WelvoNia.Example
{
    /// <summary>
    /// Loads the settings, detects the game and lists the translation files of the language given
    /// as the first argument, logging each step.
    /// </summary>
    public static class Program
    {
        private static readonly ILogger Logger = new FileLogger(typeof(Program).FullName);

        public static void Main(string[] args)
        {
            // This has to run before the first Logger call, because FileLogger appends to a dated
            // file under Logs in the working folder.
            Directory.CreateDirectory("Logs");

            Logger.Info("Loading appsettings.json.");
            var configurationService = new ConfigurationService();
            Console.WriteLine(configurationService.GetConfiguration());

            Logger.Info("Detecting the game.");
            Console.WriteLine($"Installed: {GameInfoModel.IsInstalled()}");
            Console.WriteLine($"GameLocation: {GameInfoModel.GameLocation}");

            var language = args.Length > 0 ? args[0] : "";
            Logger.Info($"Listing the translation files of '{language}'.");
            var filenames = new GameLanguageModel(language).GetTranslateFilename();
            // Null means the language has no translation files, as for en_US. The run then ends
            // with a message instead of an empty loop.
            if (filenames == null)
            {
                Console.WriteLine($"No translation files for '{language}'.");
                return;
            }

            foreach (var filename in filenames)
            {
                Console.WriteLine(filename);
            }
        }
    }
}
