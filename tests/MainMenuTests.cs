using System;
using System.IO;
using System.Linq;
using BackendServices;
using BackendServices.Data;
using Data;
using Example;
using GoogleServices.FirebaseAuthentication;
using Newtonsoft.Json;
using TMPro;
using UI;
using UI.MainMenu;
using UI.Toggle;
using UnityEngine;
using UnityEngine.UI;
using Util;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class MainMenuTests : GameTest
    {
        /// <summary>
        /// Root that new projects are created in, under the data path that the GameTest constructor
        /// gives the player, so every test starts with it empty or absent.
        /// </summary>
        string Projects => Dir + "/data/Projects";

        /// <summary>
        /// Serializes a 32×32×32 grid holding a White voxel at each given position; with no
        /// positions it gives an empty grid. The text serves both as .ebiv file content and, zipped
        /// and Base64-encoded, as upload content.
        /// </summary>
        static string Model(params Vector3Int[] at)
        {
            var g = new VoxelGrid(new Vector3Int(32, 32, 32));
            foreach (var v in at) g.AddVoxelUnchecked(new Voxel { position = v, material = "White" });
            return g.ToString();
        }

        /// <summary>
        /// Signs in a freshly verified user with the default password that NewVerifiedUser uses and
        /// sets CurrentUser directly, without the start menu. The returned uid is what SendFeedback
        /// expects to see in the mail subject.
        /// </summary>
        static string SignIn()
        {
            var r = Authentication.SignIn(NewVerifiedUser(), "secret1");
            Authentication.CurrentUser = new User { AuthToken = r.idToken, RefreshToken = r.refreshToken, Uid = r.localId };
            return r.localId;
        }

        /// <summary>
        /// Reloads the menu on every call, because creating a project switches to EditorV3. A
        /// hoursAgo above zero backdates ProjectConfig.json's creation time; with A at 3, B at 2, C
        /// at 1 and D at 0 hours, the views list D, C, B, A.
        /// </summary>
        string NewProject(string name, int hoursAgo = 0)
        {
            Load("MainMenuV3");
            var o = Do("type ProjectNameInput " + name, "click CreateProjectButton");
            if (hoursAgo > 0) File.SetCreationTime(Configuration.Instance.ProjectConfig.ProjectPath + "/ProjectConfig.json", DateTime.Now.AddHours(-hoursAgo));
            return o;
        }

        /// <summary>
        /// Sets the dropdown value directly, then waits briefly so the panel can rebuild before
        /// Titles is read. In ProjectPreviewScroll, 1 gives oldest-created first and 2 gives
        /// ordinal name order.
        /// </summary>
        void Sort(string panel, int by)
        {
            Find<TMP_Dropdown>(panel + "Sort").value = by;
            Do("wait 0.01");
        }

        /// <summary>
        /// Reads the title of every FilePreview in the scene. Assertions compare this array in
        /// display order, so they depend on FindObjectsOfType returning previews in that order.
        /// </summary>
        static string[] Titles() =>
            Object.FindObjectsOfType<FilePreview>().Select(p => Example.Scenes.Get<TMP_Text>(p, "title").text).ToArray();

        [Fact]
        public void CreateProject()
        {
            // A new project gets a Project-<name> folder containing Export and Autosave subfolders
            // and a config that names both the model and that folder.
            Assert.Contains("scene: EditorV3", NewProject("Cat"));
            var p = Projects + "/Project-Cat";
            Assert.True(Directory.Exists(p + "/Export") && Directory.Exists(p + "/Autosave"));
            var config = JsonConvert.DeserializeObject<ProjectConfig>(File.ReadAllText(p + "/ProjectConfig.json"));
            Assert.Equal(("Cat", p), (config.ModelName, config.ProjectPath));
        }

        [Fact]
        public void RepeatedProjectNamesGetCount()
        {
            NewProject("Cat");
            NewProject("Cat");
            NewProject("Cat");
            // A repeated name gets a bracketed count, and the last project created becomes the
            // current one.
            Assert.Equal(new[] { "Project-Cat", "Project-Cat(1)", "Project-Cat(2)" },
                Directory.GetDirectories(Projects).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            Assert.Equal(Projects + "/Project-Cat(2)", Configuration.Instance.ProjectConfig.ProjectPath);
            // a count already taken is not written over
            Directory.Delete(Projects + "/Project-Cat(1)", true);
            // Although (1) is free again, the next project gets (3), and the config of (2) still
            // points at its own folder.
            NewProject("Cat");
            Assert.Equal(Projects + "/Project-Cat(3)", Configuration.Instance.ProjectConfig.ProjectPath);
            Assert.Contains("Project-Cat(2)", File.ReadAllText(Projects + "/Project-Cat(2)/ProjectConfig.json"));
        }

        [Fact]
        public void NamesLeavingProjectsFolderRefused()
        {
            // A name that climbs out of the projects folder is refused in the UI with a message,
            // and ArgumentException is thrown when creating from a downloaded model. The final
            // check finds nothing named evil anywhere under the test folder.
            Assert.Contains("Could not create project (Invalid model name)", NewProject("/../../evil"));
            Load("MainMenuV3");
            var model = new Model { name = "/../../evil", content = Convert.ToBase64String(ZipEncoder.Zip(Model())) };
            Assert.Throws<ArgumentException>(() => Find<ProjectManager>("ProjectManager").CreateProjectFromModel(model));
            Assert.Empty(Directory.GetFileSystemEntries(Dir, "*evil*", SearchOption.AllDirectories));
        }

        [Fact]
        public void OpenProject()
        {
            NewProject("Cat");
            Load("MainMenuV3");
            Assert.Contains("scene: EditorV3", Do("click ProjectsTab", "click FilePreviewButton"));
            // With an empty Autosave folder there is nothing to restore, so no start file is set.
            Assert.Null(Configuration.Instance.ProjectConfig.voxelFileToLoadOnStart);
            var auto = Projects + "/Project-Cat/Autosave/";
            File.WriteAllText(auto + "newer.ebiv", Model(new Vector3Int(1, 1, 1)));
            File.WriteAllText(auto + "older.ebiv", Model(new Vector3Int(2, 2, 2)));
            // The older file is backdated by an hour. Opening the project picks the autosave with
            // the latest write time, copies it to backup.ebiv and loads it, so voxel (1,1,1)
            // exists and (2,2,2) does not.
            File.SetLastWriteTime(auto + "older.ebiv", DateTime.Now.AddHours(-1));
            Load("MainMenuV3");
            Assert.Contains("scene: EditorV3", Do("click ProjectsTab", "click FilePreviewButton"));
            Assert.Equal(File.ReadAllText(auto + "newer.ebiv"), File.ReadAllText(Projects + "/Project-Cat/backup.ebiv"));
            Assert.Equal(auto + "newer.ebiv", Configuration.Instance.ProjectConfig.voxelFileToLoadOnStart);
            Assert.NotNull(Grid.GetVoxelUnchecked(1, 1, 1));
            Assert.Null(Grid.GetVoxelUnchecked(2, 2, 2));
        }

        [Fact]
        public void ProjectViewPages()
        {
            NewProject("A", 3);
            NewProject("B", 2);
            NewProject("C", 1);
            NewProject("D");
            Load("MainMenuV3");
            Do("click ProjectsTab");
            // A page holds three projects, newest first, and Prev is hidden on the first page. The
            // fourth project, A, sits alone on page two, where Next is hidden.
            Assert.Equal(new[] { "D", "C", "B" }, Titles());
            Assert.False(Scenes.Find("ProjectsPrev").activeSelf);
            Do("click ProjectsNext");
            Assert.Equal(new[] { "A" }, Titles());
            Assert.False(Scenes.Find("ProjectsNext").activeSelf);
            Do("click ProjectsPrev");
            Assert.Equal(new[] { "D", "C", "B" }, Titles());
            // with no projects (none yet on a first start) the views show no page
            Directory.Delete(Projects, true);
            Load("MainMenuV3");
            Assert.DoesNotContain("Error", Do("click LibraryTab"));
            // The folder is deleted a second time because it exists again at this point;
            // Directory.Delete throws on a missing folder. That way the projects tab also opens
            // with the folder gone.
            Directory.Delete(Projects, true);
            Assert.DoesNotContain("Error", Do("click ProjectsTab"));
            Assert.False(Scenes.Find("ProjectsNext").activeSelf);
        }

        [Fact]
        public void ProjectPreviewScroll()
        {
            var names = new[] { "Apple", "Banana", "Cherry", "Avocado", "Blueberry", "Coconut" };
            // Ages run from 6 hours for Apple down to 1 hour for Coconut, so the default order is
            // the names reversed.
            for (int i = 0; i < names.Length; i++) NewProject(names[i], 6 - i);
            Load("MainMenuV3");
            Do("click LibraryTab");
            Assert.Equal(names.Reverse(), Titles());
            Assert.Equal(2, Scenes.Find("LibraryRows").transform.childCount);
            Do("click LibraryDown");
            // Scrolling down moves the rows by 200 to y = 200. With only two rows the Up arrow
            // appears and Down hides.
            Assert.Equal((200f, true, false), (Find<RectTransform>("LibraryRows").anchoredPosition.y, Scenes.Find("LibraryUp").activeSelf, Scenes.Find("LibraryDown").activeSelf));
            Sort("Library", 1);
            Assert.Equal(names, Titles());
            Sort("Library", 2);
            // Ordinal order gives Apple, Avocado, Banana, Blueberry, Cherry, Coconut.
            Assert.Equal(names.OrderBy(n => n, StringComparer.Ordinal), Titles());
            Do("type LibrarySearch A");
            // Banana has only a lowercase a and is not listed.
            Assert.Equal(new[] { "Apple", "Avocado" }, Titles());
        }

        [Fact]
        public void OnlineModels()
        {
            SignIn();
            var tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            for (int i = 0; i < 12; i++)
            {
                // The upload's name is taken from the current project config, so it is set before
                // each of the twelve uploads, tag00 to tag11, each holding a voxel at (i,i,i).
                Configuration.Instance.ProjectConfig.ModelName = tag + i.ToString("00");
                ModelService.UploadModel(Convert.ToBase64String(ZipEncoder.Zip(Model(new Vector3Int(i, i, i)))), null);
            }
            Load("MainMenuV3");
            Do("click OnlineTab", "type OnlineSearch " + tag);
            // The first page shows ten models, newest first: tag11 down to tag02.
            Assert.Equal(Enumerable.Range(2, 10).Reverse().Select(i => tag + i.ToString("00")), Titles());
            Do("click OnlineDown", "click OnlineDown");
            // Scrolling down twice loads the remaining two.
            Assert.Equal(12, Titles().Length);
            Sort("Online", 2);
            // Sorting by name shows ten again, tag00 to tag09.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => tag + i.ToString("00")), Titles());
            Assert.Contains("scene: EditorV3", Do("click FilePreviewButton"));
            // The model opened is the one uploaded as tag09, whose only voxel is at (9,9,9).
            Assert.NotNull(Grid.GetVoxelUnchecked(9, 9, 9));
        }

        [Fact]
        public void Tutorials()
        {
            Load("MainMenuV3");
            var file = Resources.Load<TextAsset>("Tutorials/FirstSteps");
            // The panel's tutorial list is replaced through reflection with four copies of one
            // file, which gives a full first page of three cards and a second page with one.
            Example.Scenes.Set(Find<TutorialSelection>("TutorialsPanel"), "tutorialFiles", new[] { file, file, file, file });
            Do("click TutorialsTab");
            Assert.Equal(3, Object.FindObjectsOfType<TutorialLibCard>().Length);
            Assert.Equal("First steps", Find<TMP_Text>("TutorialCardTitle").text);
            Assert.False(Find<Button>("TutorialsPrev").interactable);
            Do("click TutorialsNext");
            Assert.Single(Object.FindObjectsOfType<TutorialLibCard>());
            Assert.False(Find<Button>("TutorialsNext").interactable);
            Assert.Contains("scene: TutorialEditorV2", Do("click TutorialCardButton"));
            Assert.Equal("First steps", Configuration.Instance.ProjectConfig.selectedTutorial.Name);
        }

        [Fact]
        public void Settings()
        {
            // Settings.json is written before the menu loads so that the configuration reads it. A
            // CursorScale of 2 appears on the slider as 200.
            File.WriteAllText(Application.persistentDataPath + "/Settings.json", JsonConvert.SerializeObject(new UserSettings { CursorScale = 2, Language = Language.ENGLISH, CameraSimpleMode = false }));
            Load("MainMenuV3");
            Do("click SettingsTab");
            Assert.Equal(200, Find<Slider>("CursorScaleSlider").value);
            Assert.True(Find<SettingsButtonHighlight>("LanguageEnglish").IsActive);
            var changed = 0;
            Configuration.Instance.Settings.OnChanged += () => changed++;
            Find<Slider>("AutoSaveFileCountSlider").value = 9;
            Do("click LanguageGerman", "click VoxelBorderOff", "click SettingsSaveButton");
            var s = Configuration.Instance.Settings;
            // Three changes are made, yet the OnChanged handler runs once, on save. The untouched
            // CursorScale stays 2.
            Assert.Equal((1, Language.GERMAN, false, 9, 2f), (changed, s.Language, s.VoxelBorderEnabled, s.AutoSaveFileCount, s.CursorScale));
        }

        [Fact]
        public void SettingsKeptAndReset()
        {
            Load("MainMenuV3");
            Do("click SettingsTab");
            Find<Slider>("VolumeSlider").value = -20;
            Do("click LanguageEnglish", "click SettingsSaveButton");
            // Restart drops the cached configuration, so the values asserted next were read back
            // from disk.
            Restart();
            Assert.Equal((-20f, Language.ENGLISH), (Configuration.Instance.Settings.Volume, Configuration.Instance.Settings.Language));
            Load("MainMenuV3");
            // Cancelling the reset warning leaves the saved volume of -20 unchanged.
            var o = Do("click SettingsTab", "click SettingsResetButton", "click CancelButton");
            Assert.Contains("dialog: " + T("reset_settings_warning_title") + " | ", o);
            Assert.Equal(-20f, Configuration.Instance.Settings.Volume);
            Do("click SettingsResetButton", "click OkButton");
            Restart();
            // After a confirmed reset, the settings read from disk serialize exactly like a new
            // UserSettings.
            Assert.Equal(JsonConvert.SerializeObject(new UserSettings()), JsonConvert.SerializeObject(Configuration.Instance.Settings));
        }

        [Fact]
        public void Logout()
        {
            SignIn();
            // SaveUser writes data/user.json. Cancelling the logout warning keeps it; confirming
            // clears CurrentUser, deletes the file and returns to the start menu.
            Authentication.SaveUser();
            Load("MainMenuV3");
            Assert.Contains("dialog: " + T("logout_warning_title") + " | " + T("logout_warning_content"), Do("click LogoutButton", "click CancelButton"));
            Assert.True(File.Exists(Dir + "/data/user.json"));
            Assert.Contains("scene: StartMenuV3", Do("click LogoutButton", "click OkButton"));
            Assert.Null(Authentication.CurrentUser);
            Assert.False(File.Exists(Dir + "/data/user.json"));
        }

        [Fact]
        public void SendFeedback()
        {
            var uid = SignIn();
            Load("MainMenuV3");
            // The feedback mail link carries the user's uid in its subject and the typed text,
            // with the space encoded as %20, in its body.
            Assert.Contains("url: mailto:feedback@shop.example?subject=VELDELIA-Report%20from%20" + uid + "&body=Hallo%20Welt",
                Do("click FeedbackTab", "type FeedbackInput Hallo Welt", "click SendFeedbackButton"));
        }

        [Fact]
        public void QuitSceneButtonsTabs()
        {
            Load("MainMenuV3");
            Do("click FeedbackTab");
            // Opening a tab shows its panel and hides the create-project panel, which the menu
            // shows by default.
            Assert.Equal((true, false), (Scenes.Find("FeedbackPanel").activeSelf, Scenes.Find("CreateProjectPanel").activeSelf));
            Assert.Contains("scene: TutorialEditorV2", Do("click TutorialsTab", "click TutorialCardButton"));
            Assert.Contains("scene: MainMenuV3", Do("click TutorialExitButton"));
            Assert.Contains("log: Application.Quit", Do("click QuitButton"));
            // Quitting both logs the call and sets the player's quit flag.
            Assert.True(Player.QuitRequested);
        }

        [Fact]
        public void ClickDialogFlagKept()
        {
            // The click dialog appears on the first editor load. After OK, its flag is stored on
            // disk, so after Restart the editor opens without any dialog.
            Assert.Contains("dialog: " + T("click_dialog_title"), Load("EditorV3"));
            Do("click OkButton");
            Restart();
            Load("MainMenuV3");
            Assert.DoesNotContain("dialog:", Load("EditorV3"));
        }
    }
}
