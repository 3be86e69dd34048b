/*
 * J11 localised text, J12 dyslexic font, J13 sheet import: labels show the English file's text and mark
 * an unknown tag, and the Belle realm's module text only while the realm is loaded; a language without
 * a file keeps the English text, and the module switches to its own file of the language; the dyslexic font
 * restyles the enabled labels and is kept for the next start; the import tools fetch rows from the
 * sheet replacement and write one file per language, which the managers then serve, main text and
 * modules alike; two objects made from one field list are both added, and an import that the service
 * never answers times out.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ExampleHost.Scenes;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using UnityStandIn.Servers;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The data and resources paths are captured when each test is constructed. Dispose writes them
    /// back, because several tests point them at temporary folders.
    /// </summary>
    public class LocalisationTests : TestHost
    {
        /// <summary>
        /// The localisation module's Resources folder, relative to the data path. The XML files are
        /// written to its XML/Localization folder.
        /// </summary>
        const string Folder = "TelvoVelModules/Localisation/Resources";
        readonly string mDataPath = Settings.DataPath;
        readonly string mResourcesPath = Settings.ResourcesPath;

        public override void Dispose()
        {
            // The paths are restored before the base Dispose runs its own cleanup.
            Settings.DataPath = mDataPath;
            Settings.ResourcesPath = mResourcesPath;
            base.Dispose();
        }

        static Text Label(string name)
        {
            // Labels are looked up by name under the tool scene's canvas.
            return Host.Find("LocalisationTool/Canvas/" + name).GetComponent<Text>();
        }

        // The project's data folder, a copy of its Resources folders, in a temporary one.
        internal static void CopyDataFolder()
        {
            // The source is read before DataPath is replaced. Only files whose path contains
            // /Resources/ are copied, keeping their layout, so imports write into the copy.
            string source = Settings.DataPath;
            Settings.DataPath = Settings.NewTemporaryFolder();
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories).Where(f => f.Contains("/Resources/")))
            {
                string copy = Path.Combine(Settings.DataPath, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
        }

        // The sheet replacement serving one table, over a copy of the data folder.
        static ReplacementServer ServeSheet(string table, params string[][] rows)
        {
            CopyDataFolder();
            string state = Path.Combine(Settings.DataPath, "sheet.json");
            // The state file maps the spreadsheet id to the table, and the table to its rows as
            // string arrays. Rows ["TextTag","English"] give
            // {"YOUR_SPREADSHEET_ID":{"Main":[["TextTag","English"]]}}. Cells go in as they are,
            // without escaping.
            File.WriteAllText(state, "{\"YOUR_SPREADSHEET_ID\":{\"" + table + "\":[" + string.Join(",", rows.Select(r => "[\"" + string.Join("\",\"", r) + "\"]")) + "]}}");
            // The returned server answers in place of the script host, from the state file.
            // Disposing it ends the serving.
            return ReplacementServer.Serve("sheet", "https://script.google.com", state);
        }

        [Fact]
        public void LabelsShowTheirEnglishTextAndAnUnknownTagIsMarked()
        {
            Restart(Localisation.ToolScene, 1);

            Assert.Equal("Play", Label("Play").text);
            Assert.Equal("Tap to move", Label("TapToMove").text);
            // A tag with no text comes back as [NOTXT: tag] rather than as an empty string or an
            // exception.
            Assert.Equal("[NOTXT: Not_A_Tag]", LocalizationManager.Get.RequestText("Not_A_Tag"));
        }

        [Fact]
        public void TheBelleRealmsModuleTextShowsWhileTheRealmIsLoadedAndIsUnknownAfter()
        {
            Boot();
            RealmTests.EnterRealm();
            Assert.Equal("Welcome to Belle's castle!", Host.Find(Realms.Belle + "/RealmUI/Welcome").GetComponent<Text>().text);
            Press(Realms.Belle + "/RealmUI/BackButton");
            // After leaving the realm, its module's tags are unknown again, so module text is
            // unloaded with the realm.
            Assert.Equal("[NOTXT: Belle_Welcome]", LocalizationManager.Get.RequestText("Belle_Welcome"));
        }

        [Fact]
        public void ALanguageWithoutAFileKeepsTheEnglishTextAndTheRealmsModuleSwitchesToItsOwnFile()
        {
            Boot();
            RealmTests.EnterRealm();
            // French has no file, so both the main text and the realm module's text stay English.
            LocalizationManager.Get.ChangeLanguage(eLanguage.French);
            Assert.Equal("Explore", LocalizationManager.Get.RequestText("Activity_Explore"));
            Assert.Equal("Welcome to Belle's castle!", LocalizationManager.Get.RequestText("Belle_Welcome"));

            string folder = Settings.NewTemporaryFolder();
            Directory.CreateDirectory(Path.Combine(folder, "XML/Localization"));
            File.WriteAllText(Path.Combine(folder, "XML/Localization/LocalizedText_Belle_PO.xml"),
                "<dictionary><item><key><string>Belle_Welcome</string></key><value><string>Bem-vindo!</string></value></item></dictionary>");
            // The temporary folder comes first in ResourcesPath, ahead of every Resources folder
            // under the data path, joined by the platform's path separator. Its Portuguese module
            // file is found before any other.
            Settings.ResourcesPath = string.Join(Path.PathSeparator, new[] { folder }.Concat(Directory.GetDirectories(Settings.DataPath, "Resources", SearchOption.AllDirectories)));
            LocalizationManager.Get.ChangeLanguage(eLanguage.Portuguese);
            Assert.Equal("Bem-vindo!", LocalizationManager.Get.RequestText("Belle_Welcome"));
        }

        [Fact]
        public void TheDyslexicFontRestylesEnabledLabelsAndIsKeptForTheNextStart()
        {
            Restart(Localisation.ToolScene, 1);
            // The label is turned off before the font change, so it stays at size 30 until enabled
            // again and only then takes the dyslexic style at 26.
            Label("TapToMove").gameObject.SetActive(false);

            FontManager.Get.EnableDyslexicFont();
            // Play goes from Regular 40 at spacing 1 to Dyslexic 34 at spacing 0.8.
            Assert.Equal(new object[] { "Dyslexic", 34, 0.8f }, new object[] { Label("Play").font.name, Label("Play").fontSize, Label("Play").lineSpacing });
            Assert.Equal(30, Label("TapToMove").fontSize);
            Label("TapToMove").gameObject.SetActive(true);
            Assert.Equal(new object[] { "Dyslexic", 26 }, new object[] { Label("TapToMove").font.name, Label("TapToMove").fontSize });
            // The choice is saved as dyslexicMode=1 in the player prefs file, and the next start
            // applies it.
            Assert.Contains("dyslexicMode=1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));

            Restart(Localisation.ToolScene, 1);
            Assert.Equal(new object[] { "Dyslexic", 34 }, new object[] { Label("Play").font.name, Label("Play").fontSize });
            FontManager.Get.DisableDyslexicFont();
            Assert.Equal(new object[] { "Regular", 40, 1f }, new object[] { Label("Play").font.name, Label("Play").fontSize, Label("Play").lineSpacing });
        }

        [Fact]
        public void TheImportWritesEachLanguageFromTheSheetAndItsTextIsThenServed()
        {
            // The first row is the header naming the languages. "[comma]" in a cell is served as a
            // comma, as the assertion after the restart shows.
            using (ServeSheet("Main",
                new[] { "TextTag", "English", "French", "German" },
                new[] { "Activity_Play", "Ready[comma] steady[comma] play!", "Jouons !", "Spielen!" }))
            {
                Restart(Localisation.ToolScene, 1);
                Host.Find(Localisation.ToolScene).GetComponent<LocalisationDownloadManager>().OnClickImport();
                string folder = Path.Combine(Settings.DataPath, Folder, "XML/Localization");
                // The US file is taken as the sign that the import has written its files. The
                // French and German files are checked after it.
                RunUntil(() => File.Exists(Path.Combine(folder, "LocalizedText_US.xml")));

                Assert.True(Logged("Text Tag: Activity_Play"));
                Assert.Contains("Jouons !", File.ReadAllText(Path.Combine(folder, "LocalizedText_FR.xml")));
                Assert.Contains("Spielen!", File.ReadAllText(Path.Combine(folder, "LocalizedText_DE.xml")));
            }

            // With the server gone, the restarted scene serves the newly written English text.
            Restart(Localisation.ToolScene, 1);
            Assert.Equal("Ready, steady, play!", Label("Play").text);
        }

        [Fact]
        public void AnImportOfATableTheSheetLacksWritesNothing()
        {
            using (ServeSheet("Other", new[] { "TextTag", "English" }))
            {
                string folder = Path.Combine(Settings.DataPath, Folder, "XML/Localization");
                // The files listed before the import must match those after it exactly.
                string[] shipped = Directory.GetFiles(folder);
                Restart(Localisation.ToolScene, 1);
                Host.Find(Localisation.ToolScene).GetComponent<LocalisationDownloadManager>().OnClickImport();
                // The sheet holds only the table Other, so the import of Main stops with a status
                // naming the table and the spreadsheet.
                RunUntil(() => Logged("No table"));

                Assert.Equal("No table Main in spreadsheet YOUR_SPREADSHEET_ID", GoogleSheetConnector.Instance.CurrentStatus);
                Assert.Equal(shipped, Directory.GetFiles(folder));
            }
        }

        [Fact]
        public void TwoObjectsMadeFromOneFieldListAreBothAddedAndTheListIsKept()
        {
            using (ReplacementServer server = ServeSheet("Main", new[] { "TextTag", "English" }))
            {
                Restart(Localisation.ToolScene, 1);
                // The URL and spreadsheet id are set by hand because this test calls CreateObject
                // directly, not through the import button.
                GoogleSheetConnector.Instance.WebServiceUrl = "https://script.google.com/exec";
                GoogleSheetConnector.Instance.SpreadSheetId = "YOUR_SPREADSHEET_ID";
                Dictionary<string, string> fields = new Dictionary<string, string> { { "TextTag", "Activity_Play" }, { "English", "Play" } };
                GoogleSheetConnector.CreateObject(fields, "Main");
                // The same dictionary is changed between the calls, and both rows must reach the
                // state file, the first with its old "Play".
                fields["English"] = "Play again";
                GoogleSheetConnector.CreateObject(fields, "Main");
                RunUntil(() =>
                {
                    string state = File.ReadAllText(server.StateFile);
                    return state.Contains("Play again") && state.Contains("\"Play\"");
                });

                // The test checks that the dictionary still holds its two fields after both calls.
                Assert.Equal(2, fields.Count);
                Assert.Contains("\"Play\"", File.ReadAllText(server.StateFile));
            }
        }

        [Fact]
        public void AnImportTheSheetServiceNeverAnswersTimesOut()
        {
            // Port 0 takes a free loopback port. The listener is started but never reads or
            // replies, so requests to it hang.
            TcpListener stalled = new TcpListener(IPAddress.Loopback, 0);
            stalled.Start();
            // Requests to the script host are rewritten to this listener.
            Settings.UrlRewrites["https://script.google.com"] = "http://127.0.0.1:" + ((IPEndPoint)stalled.LocalEndpoint).Port;
            try
            {
                Restart(Localisation.ToolScene, 1);
                // The timeout is cut to 2 seconds, and the 3 seconds waited pass it.
                GoogleSheetConnector.Instance.SECONDS_BEFORE_TIME_OUT = 2f;
                Host.Find(Localisation.ToolScene).GetComponent<LocalisationDownloadManager>().OnClickImport();
                Host.Seconds(3);
                Assert.StartsWith("Operation timed out", GoogleSheetConnector.Instance.CurrentStatus);
            }
            finally
            {
                // The rewrite and the listener are removed even when an assertion fails.
                Settings.UrlRewrites.Remove("https://script.google.com");
                stalled.Stop();
            }
        }

        [Fact]
        public void AnImportedModuleServesItsTextOnlyWhileLoaded()
        {
            string moduleFolder;
            using (ServeSheet("Stickers",
                new[] { "TextTag", "English", "Portuguese" },
                new[] { "Sticker_Hint1", "Drag a sticker", "Arraste um adesivo" },
                new[] { "Sticker_Hint2", "Tap a sticker", "Toque num adesivo" }))
            {
                // The module's folder is created before the import so the Stickers files have a
                // place to go.
                moduleFolder = Path.Combine(Settings.DataPath, "_Modules/Stickers", Folder);
                Directory.CreateDirectory(Path.Combine(moduleFolder, "XML/Localization"));
                Restart(GlobalManagers.Name, 1);
                // The importer runs with only the global managers loaded and writes one file per
                // language, named after the module.
                new LocalizationGoogleSheetImporter("Stickers").Execute();
                RunUntil(() => File.Exists(Path.Combine(moduleFolder, "XML/Localization/LocalizedText_Stickers_US.xml")));
                Assert.Contains("Toque num adesivo", File.ReadAllText(Path.Combine(moduleFolder, "XML/Localization/LocalizedText_Stickers_PO.xml")));
            }

            Restart(GlobalManagers.Name, 1);
            GameObject module;
            LocalizedLabel label;
            using (Host.BuildScope())
            {
                module = new GameObject("Stickers");
                // The private field mUniqueModuleName is set to Stickers so the module loads that
                // module's files.
                ExampleHost.Build.Set(module.AddComponent<LocalizationModule>(), "mUniqueModuleName", "Stickers");
                label = Localisation.Label(module.transform, "Hint", "Sticker_Hint", 30, 2);
            }
            Host.Frames(1);

            // The label resolves to one of the two numbered tags, so either tag is accepted, with
            // text matching the tag.
            Assert.Contains(label.TextID, new[] { "Sticker_Hint1", "Sticker_Hint2" });
            Assert.Equal(label.TextID == "Sticker_Hint1" ? "Drag a sticker" : "Tap a sticker", label.GetComponent<Text>().text);
            // The main text is still served while the module is loaded.
            Assert.Equal("Play", LocalizationManager.Get.RequestText("Activity_Play"));
            // Destroying the module unloads its text by the next frame.
            UnityEngine.Object.Destroy(module);
            Host.Frames(1);
            Assert.Equal("[NOTXT: Sticker_Hint1]", LocalizationManager.Get.RequestText("Sticker_Hint1"));
        }
    }
}
