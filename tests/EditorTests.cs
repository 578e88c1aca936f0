/*
 * Plays the editor through its scenes as a user would. EditorTest opens a project from the main
 * menu, clicks faces of cells, reads materials and counts occupied cells. Each test then drives
 * buttons, tools and waits through Do and asserts on the grid, the shared Configuration, files on
 * disk, the camera or the lines Do returns. Lines such as "dialog: title | text", "log:" and
 * "scene:" are matched as substrings.
 */
using System;
using System.IO;
using System.Linq;
using BackendServices;
using Data;
using Example;
using GoogleServices.FirebaseAuthentication;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Util;
using VoxelEditor;
using VoxelEditor.Util;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // the editor opened as the main menu opens it, and the model's cells
    public abstract class EditorTest : GameTest
    {
        /// <summary>
        /// The centre cell. Clicking its back face adds at (15,15,14), the cell many tests inspect
        /// next.
        /// </summary>
        protected static readonly Vector3Int C = new Vector3Int(15, 15, 15);
        protected static Configuration Config => Configuration.Instance;

        protected static Vector3Int V(int x, int y, int z) => new Vector3Int(x, y, z);

        /// <summary>
        /// Returns the lines Do printed while the project was created; that is how
        /// ClickHintIsShownUntilConfirmed sees the first-run dialog.
        /// </summary>
        protected string NewProject(string name = "Haus")
        {
            Load("MainMenuV3");
            return Do("type ProjectNameInput " + name, "click CreateProjectButton");
        }

        /// <summary>
        /// Clicks the −z face, so the Add tool places its voxel one cell towards lower z.
        /// </summary>
        protected string Click(Vector3Int voxel) => ClickFace(voxel, Vector3.back);

        protected static string Mat(Vector3Int p) => Grid.GetVoxelUnchecked(p)?.material;

        protected static int Count()
        {
            var d = Grid.dimension;
            // Walks every flat index and splits it into x, y and z. With dimension (8,4,6), i = 37
            // gives x = 37 % 8 = 5, y = 37 / 8 % 4 = 0 and z = 37 / 8 / 4 = 1, and 1·32 + 0·8 + 5
            // = 37.
            return Enumerable.Range(0, d.x * d.y * d.z).Count(i => Grid.GetVoxelUnchecked(i % d.x, i / d.x % d.y, i / d.x / d.y).HasValue);
        }

        // a model of white voxels in place of the editor's
        protected static void Model(params Vector3Int[] cells)
        {
            // Assigning Grid on the controller replaces everything the project held, the centre
            // voxel included, which is why later counts start from the cells given here.
            var g = new VoxelGrid(Config.Settings.GridDimension);
            foreach (var p in cells) g.AddVoxelUnchecked(p, Resources.Load<Material>("Materials/White"));
            Object.FindObjectOfType<VoxelGridController>().Grid = g;
        }

        protected static bool Interactable(string button) => Find<Button>(button).interactable;
    }

    public class EditorTests : EditorTest
    {
        [Fact]
        public void AddToolAddsAVoxelOnTheClickedFaceInsideTheGrid()
        {
            NewProject();
            var before = Find<MeshFilter>("VoxelMeshView(Clone)").sharedMesh;
            Click(C);
            Assert.Equal("White", Mat(V(15, 15, 14)));
            // The view's mesh, read right after the project opened, was still unset.
            Assert.True(before == null);
            // A voxel at z = 0 has no cell behind its −z face, so the click adds nothing and the
            // count stays 1.
            Model(V(15, 15, 0));
            Click(V(15, 15, 0));
            Assert.Equal(1, Count());
        }

        [Fact]
        public void RemoveToolRemovesTheClickedVoxelButNotTheCentre()
        {
            NewProject();
            Click(C);
            Do("click RemoveToolButton");
            Click(V(15, 15, 14));
            Assert.Null(Mat(V(15, 15, 14)));
            // The centre voxel survives a remove click.
            Click(C);
            Assert.Equal("White", Mat(C));
        }

        [Fact]
        public void AddVolumeMarksACornerWithAGhostCubeThenFillsTheBox()
        {
            NewProject();
            Model(C, V(17, 17, 15));
            Do("click AddVolumeToolButton");
            // The first click only marks the corner (15,15,14) and shows a ghost cube there. The
            // second click's target, (17,17,14), closes a 3×3×1 box of 9 cells, which with the two
            // model voxels makes 11.
            Click(C);
            var ghost = Scenes.Find("GhostCube(Clone)");
            Assert.Equal(VoxelUtil.VoxelPositionToUnityPosition(V(15, 15, 14)), ghost.transform.position);
            Assert.Equal(2, Count());
            Click(V(17, 17, 15));
            Assert.Equal(11, Count());
            Assert.Equal("White", Mat(V(16, 17, 14)));
            // The ghost is destroyed once the box is filled, so Unity's null check on it gives
            // false.
            Assert.False(ghost);
        }

        [Fact]
        public void FillVolumeFillsOnlyTheEmptyCellsAndAnotherToolDropsTheCorner()
        {
            NewProject();
            Model(C, V(17, 17, 15), V(16, 16, 14));
            Config.EditorConfig.selectedMaterial = Resources.Load<Material>("Materials/Red");
            Do("click FillVolumeToolButton");
            Click(C);
            // Switching to another tool and back drops the marked corner and its ghost. The click
            // at (17,17,15) then only marks a new corner, and the count stays 3.
            Do("click AddToolButton", "click FillVolumeToolButton");
            Assert.False(Scenes.Find("GhostCube(Clone)"));
            Click(V(17, 17, 15));
            Assert.Equal(3, Count());
            // The box from (17,17,14) to (15,15,14) has 9 cells, one already filled, so 8 red
            // voxels are added: 3 + 8 = 11. The filled (16,16,14) keeps its white.
            Click(C);
            Assert.Equal(11, Count());
            Assert.Equal("White", Mat(V(16, 16, 14)));
            Assert.Equal("Red", Mat(V(15, 15, 14)));
        }

        [Fact]
        public void RecolourChangesOneVoxelOrAllOfItsMaterial()
        {
            NewProject();
            Model(C, V(17, 17, 15), V(19, 15, 15));
            Config.EditorConfig.selectedMaterial = Resources.Load<Material>("Materials/Red");
            Do("click ChangeSingleToolButton");
            Click(V(17, 17, 15));
            Assert.Equal(new[] { "White", "Red", "White" }, new[] { Mat(C), Mat(V(17, 17, 15)), Mat(V(19, 15, 15)) });
            Config.EditorConfig.selectedMaterial = Resources.Load<Material>("Materials/Blue");
            Do("click ChangeAllToolButton");
            // ChangeAll recolours every voxel that shares the clicked voxel's material, so both
            // white voxels turn blue and the red one is untouched.
            Click(C);
            Assert.Equal(new[] { "Blue", "Red", "Blue" }, new[] { Mat(C), Mat(V(17, 17, 15)), Mat(V(19, 15, 15)) });
            // at another voxel scale the clicked voxel is found as well
            Config.Settings.VoxelScale = 2;
            Model(C, V(17, 17, 15));
            Do("click ChangeSingleToolButton");
            // Blue is still the selected material from the step above.
            Click(V(17, 17, 15));
            Assert.Equal(new[] { "White", "Blue" }, new[] { Mat(C), Mat(V(17, 17, 15)) });
        }

        /// <summary>
        /// Each expected count leaves out the centre voxel, hence the + 1. A cube of diameter 5 is
        /// 5³ = 125 cells. A sphere of radius 3 matches the 123 cells within squared distance 9 of
        /// a centre. A cylinder of radius 1 and height 4 is four layers of 5 cells.
        /// </summary>
        [Theory]
        [InlineData("CubeShapeTool", 125)]
        [InlineData("SphereShapeTool", 123)]
        [InlineData("CylinderShapeTool", 20)]
        public void ShapeToolsBuildTheShapeOfTheConfiguredSizeOnTheFace(string tool, int cells)
        {
            NewProject();
            Config.EditorConfig.cubeShapeDiameter = 5;
            Config.EditorConfig.sphereShapeRadius = 3;
            Config.EditorConfig.cylinderShapeHeight = 4;
            Config.EditorConfig.cylinderShapeRadius = 1;
            Do("click " + tool + "Button");
            Click(C);
            Assert.Equal(cells + 1, Count());
            Assert.NotNull(Mat(V(15, 15, 14)));
        }

        [Fact]
        public void MirrorCopiesTheLeftHalfOntoTheRight()
        {
            NewProject();
            Click(C);
            // Mirroring copies the two voxels at x = 15 to x = 16, giving 4; mirroring along Y
            // then copies all four from y = 15 to y = 16, giving 8.
            Do("click MirrorButton");
            Assert.Equal(4, Count());
            Assert.Equal("White", Mat(V(16, 15, 14)));
            // The controller takes the axis as its int value.
            Object.FindObjectOfType<VoxelGridController>().Mirror((int) VoxelEditor.Actions.MirrorAxis.Y);
            Assert.Equal(8, Count());
            Assert.Equal("White", Mat(V(16, 16, 14)));
        }

        [Fact]
        public void UndoAndRedoButtonsFollowTheActions()
        {
            NewProject();
            // A fresh project has nothing to undo or redo.
            Assert.False(Interactable("UndoButton") || Interactable("RedoButton"));
            Click(C);
            Assert.True(Interactable("UndoButton") && !Interactable("RedoButton"));
            Do("click UndoButton");
            Assert.Null(Mat(V(15, 15, 14)));
            Assert.True(!Interactable("UndoButton") && Interactable("RedoButton"));
            Do("click RedoButton");
            Assert.Equal("White", Mat(V(15, 15, 14)));
            Assert.True(Interactable("UndoButton") && !Interactable("RedoButton"));
        }

        [Fact]
        public void ToolButtonsSetTheToolAndTheToolLockRefusesClicks()
        {
            NewProject();
            Assert.Contains("Changed Tool from \"ADD\" to \"REMOVE\"", Do("click RemoveToolButton"));
            // An index with no tool throws and leaves the current tool unchanged, as the next
            // check shows.
            Assert.Throws<ArgumentException>(() => Find<UI.EditorUI.SetTool>("Tools").SetToolTo(9));
            Assert.Equal(ToolType.REMOVE, Config.EditorConfig.ToolType);
            // With the lock on, the click is refused and only the centre voxel remains; after
            // unlocking, the next click adds.
            Do("click AddToolButton", "click ToolLockButton");
            Click(C);
            Assert.Equal(1, Count());
            Do("click ToolLockButton");
            Click(C);
            Assert.Equal(2, Count());
        }

        [Fact]
        public void SaveWritesNumberedFilesAndAPicture()
        {
            NewProject();
            // Each save writes the next numbered file, (0) and then (1), holding the grid's text.
            // The first save also leaves img.png in the project folder.
            var save = Config.ProjectConfig.ProjectPath + "/Save/Haus";
            Assert.Contains("dialog: Saved | Saved successfully", Do("click SaveButton", "wait 0.1"));
            Assert.Equal(Grid.ToString(), File.ReadAllText(save + "(0).ebiv"));
            Assert.True(File.Exists(Config.ProjectConfig.ProjectPath + "/img.png"));
            Click(C);
            Do("click SaveButton");
            Assert.Equal(Grid.ToString(), File.ReadAllText(save + "(1).ebiv"));
        }

        [Fact]
        public void AutosaveWritesTheModelEveryInterval()
        {
            // The first autosave arrives between 4 and 6 seconds after opening and the next about
            // 60 seconds after it, so an interval of 1 spaces them a minute apart.
            Config.Settings.AutoSaveInterval = 1;
            NewProject();
            var dir = Config.ProjectConfig.AutoSavePath;
            Do("wait 4");
            Assert.Empty(Directory.GetFiles(dir));
            Do("wait 2");
            var file = Assert.Single(Directory.GetFiles(dir, "Autosave_*.ebiv"));
            Assert.Equal(Grid.ToString(), File.ReadAllText(file));
            // Deleting the file makes the next autosave the only file in the folder.
            File.Delete(file);
            Do("wait 58");
            Assert.Empty(Directory.GetFiles(dir));
            Do("wait 2");
            Assert.Single(Directory.GetFiles(dir));
        }

        [Fact]
        public void AutosaveDeletesTheOldestPastTheFileCount()
        {
            Config.Settings.AutoSaveFileCount = 2;
            NewProject();
            var dir = Config.ProjectConfig.AutoSavePath;
            // Two stale autosaves, 2 and 1 hours old by last write time, already fill the count of
            // 2. The first real autosave then pushes out only the older a.ebiv.
            foreach (var (f, h) in new[] { ("a", -2), ("b", -1) })
            {
                File.WriteAllText(dir + "/" + f + ".ebiv", "");
                File.SetLastWriteTime(dir + "/" + f + ".ebiv", DateTime.Now.AddHours(h));
            }
            Do("wait 6");
            Assert.False(File.Exists(dir + "/a.ebiv"));
            Assert.True(File.Exists(dir + "/b.ebiv"));
            Assert.Equal(2, Directory.GetFiles(dir, "*.ebiv").Length);
        }

        [Fact]
        public void LoaderShowsTheFileToLoadAndTheBackup()
        {
            // The model has a size other than the default, and loading it on start must also set
            // the grid dimension setting to (8,4,6).
            var model = new VoxelGrid(V(8, 4, 6));
            model.AddVoxelUnchecked(new Voxel { position = V(1, 2, 3), material = "Red", highlightedFace = HighlightedFace.UP });
            model.AddVoxelUnchecked(new Voxel { position = V(7, 0, 5), material = "White", highlightedFace = HighlightedFace.NONE });
            File.WriteAllText(Dir + "/m.ebiv", model.ToString());
            // The project names this file to load when the editor scene starts, so the scene is
            // loaded directly rather than through the main menu.
            Config.ProjectConfig = new ProjectConfig { ProjectPath = Dir, ModelName = "m", voxelFileToLoadOnStart = Dir + "/m.ebiv" };
            Load("EditorV3");
            Assert.Equal(model.ToString(), Grid.ToString());
            Assert.Equal(V(8, 4, 6), Config.Settings.GridDimension);
            var backup = new VoxelGrid(V(2, 2, 2));
            // The backup button reads the file at the backup path and replaces the grid, here with
            // an empty 2×2×2 one.
            File.WriteAllText(Config.ProjectConfig.BackupVoxelFilePath, backup.ToString());
            Do("click LoadBackupButton");
            Assert.Equal(backup.ToString(), Grid.ToString());
        }

        [Fact]
        public void ExportWritesObjAndMtlAndCopiesThePath()
        {
            NewProject();
            Assert.Contains("dialog: Exportiert | Das Modell wurde exportiert.", Do("click ExportButton"));
            // The .mtl sits beside the .obj under the same name. Both name White, the material of
            // the centre voxel.
            var obj = Assert.Single(Directory.GetFiles(Config.ProjectConfig.ExportPath, "Export_*.obj"));
            Assert.Contains("usemtl White", File.ReadAllText(obj));
            Assert.Contains("newmtl White", File.ReadAllText(Path.ChangeExtension(obj, ".mtl")));
            // Confirming the dialog puts the export folder on the clipboard.
            Do("click OkButton");
            Assert.Equal(Config.ProjectConfig.ExportPath, GUIUtility.systemCopyBuffer);
        }

        [Fact]
        public void UploadNeedsASignedInUserThenReachesTheBackend()
        {
            // A unique name, so the model search by name finds only this upload.
            var name = "m" + Guid.NewGuid().ToString("N");
            NewProject(name);
            Assert.Contains("dialog: Failed to upload Model | You need to Login", Do("click UploadButton"));
            // Once CurrentUser is set from a fresh sign-in, the same button succeeds.
            var r = Authentication.SignIn(NewVerifiedUser(), "secret1");
            Authentication.CurrentUser = new User { AuthToken = r.idToken, RefreshToken = r.refreshToken, Uid = r.localId };
            Assert.Contains("dialog: Uploaded | Upload successfully", Do("click UploadButton", "wait 0.1"));
            // The stored content is the grid's text, zipped and then Base64-encoded.
            var model = Assert.Single(ModelService.GetModels("", name, 0));
            Assert.Equal(Grid.ToString(), ZipEncoder.Unzip(Convert.FromBase64String(model.content)));
        }

        [Fact]
        public void ScreenshotTakesTwoPicturesWithSoundAndFlash()
        {
            NewProject();
            // The flash is on 0.03 seconds after the click and off 0.1 seconds later, while the
            // SCREENSHOT clip plays from the audio pool. Two pictures land under the Pictures
            // folder in Dir.
            Do("click ScreenshotButton", "wait 0.03");
            Assert.True(Scenes.Find("ScreenshotFlash").activeSelf);
            Assert.Contains(Find<AudioSourcePool>("AudioSourcePool").GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "SCREENSHOT");
            Do("wait 0.1");
            Assert.False(Scenes.Find("ScreenshotFlash").activeSelf);
            Assert.Equal(2, Directory.GetFiles(Dir + "/Pictures/Eye_Build_It_Creator", "*.png").Length);
        }

        [Fact]
        public void CameraOrbitsAndZoomsAndTheModeResetsIt()
        {
            NewProject();
            // The orbit keeps the camera 40 units from the origin to three decimals, while zooming
            // in brings it closer.
            var cam = Camera.main.transform;
            var start = cam.position;
            Do("click RotateUpButton");
            Assert.True(cam.position.y > start.y);
            Do("click RotateLeftButton");
            Assert.NotEqual(start, cam.position);
            Assert.Equal(40, cam.position.magnitude, 3);
            Do("click ZoomInButton");
            Assert.True(cam.position.magnitude < 39.9f);
            // Toggling the mode twice returns to orbiting, with the camera reset to (0,0,−40)
            // under its parent.
            Do("click CameraModeButton", "click CameraModeButton");
            Assert.Equal(new Vector3(0, 0, -40), cam.localPosition);
            // up to the top: Up is spent, Down is usable and brings the camera down
            for (int i = 0; i < 100; i++) Do("click RotateUpButton");
            // After 100 clicks the camera is at the top: Up is disabled and Down still works.
            var top = cam.position;
            Assert.Equal((false, true), (Find<Button>("RotateUpButton").interactable, Find<Button>("RotateDownButton").interactable));
            Do("click RotateDownButton");
            Assert.True(cam.position.y < top.y);
            // locked, the orbit holds (the lock turns the edge movement on: the pointer rests in the middle)
            Player.SetMouse(new Vector2(960, 540), false);
            Do("wait 0.03", "click LockCameraButton");
            top = cam.position;
            // None of the four rotation buttons moves a locked camera.
            foreach (var b in new[] { "Up", "Down", "Left", "Right" })
            {
                Do("click Rotate" + b + "Button");
                Assert.Equal(top, cam.position);
            }
        }

        [Fact]
        public void AdvancedCameraMovesAtTheEdgeUntilLocked()
        {
            NewProject();
            var cam = Camera.main.transform;
            // The pointer starts in the middle, so no edge movement happens until "point 1915 540"
            // rests it at the right edge, which slides the pivot, the camera's parent, towards +x.
            Player.SetMouse(new Vector2(960, 540), false);
            Do("wait 0.03", "click CameraModeButton", "point 1915 540");
            Assert.True(cam.parent.position.x > 0);
            Do("click RotateRightButton");
            Assert.NotEqual(Quaternion.identity, cam.rotation);
            // Once locked, the buttons, the zoom and the edge no longer change the position, the
            // rotation or the pivot.
            Do("click LockCameraButton");
            var (pos, rot, pivot) = (cam.position, cam.rotation, cam.parent.position);
            Do("click RotateRightButton", "click ZoomInButton", "point 1915 540");
            Assert.Equal((pos, rot, pivot), (cam.position, cam.rotation, cam.parent.position));
        }

        [Fact]
        public void LabelsShowTheCountAndTheShapeSizes()
        {
            NewProject();
            Click(C);
            Config.EditorConfig.cubeShapeDiameter = 5;
            Config.EditorConfig.sphereShapeRadius = 4;
            // The labels change one frame later than the values they show, so the test waits
            // before reading them. Setting the configuration alone, with no button, is enough for
            // the shape size labels.
            Do("wait 0.03");
            Assert.Equal("Voxel Count: 1", Find<TMP_Text>("CubesAddedLabel").text);
            Assert.Equal("5", Find<TMP_Text>("CubeDiameterLabel").text);
            Assert.Equal("4", Find<TMP_Text>("SphereRadiusLabel").text);
        }

        [Fact]
        public void PauseMenuHoldsTheCameraAndLeadsToMainMenuOrExit()
        {
            NewProject();
            // While paused, the camera's MoveCamera is disabled; it is enabled again once the menu
            // has closed after Resume.
            var move = Find<MoveCamera>("MainCamera");
            Do("click CameraModeButton", "click PauseButton");
            Assert.True(Scenes.Find("PauseMenu").activeSelf);
            Assert.False(move.enabled);
            Do("click ResumeButton", "wait 0.5");
            Assert.False(Scenes.Find("PauseMenu").activeSelf);
            Assert.True(move.enabled);
            // opened again while it closes, it stays open
            Do("click PauseButton", "click ResumeButton", "click PauseButton", "wait 0.5");
            Assert.True(Scenes.Find("PauseMenu").activeSelf);
            Assert.False(move.enabled);
            Do("click ResumeButton", "wait 0.5");
            // Exit only logs Application.Quit, and the main menu button loads MainMenuV3.
            Assert.Contains("log: Application.Quit", Do("click PauseButton", "click ExitButton"));
            Assert.Contains("scene: MainMenuV3", Do("click MainMenuButton"));
        }

        [Fact]
        public void EachToolPlaysItsSoundAndTheVolumeFollowsTheSetting()
        {
            NewProject();
            Click(C);
            Do("click ChangeSingleToolButton");
            Click(C);
            Do("click ChangeAllToolButton");
            Click(C);
            Do("click RemoveToolButton");
            Click(C);
            // The pool's first four sources hold the clips in the order the tools played them:
            // add, recolour single, recolour all, remove.
            var clips = Find<AudioSourcePool>("AudioSourcePool").GetComponents<AudioSource>().Select(s => s.clip?.name);
            Assert.Equal(new[] { "ADD_VOXEL", "RECOLOR_SINGLE", "RECOLOR_MULTI", "REMOVE_VOXEL" }, clips.Take(4));
            // Saving the settings pushes the volume of −20 to the mixer's Volume parameter.
            var mixer = Resources.Load<SoundLibrary>("SoundLibrary").GetMixerGroup(SoundType.KEY).audioMixer;
            Config.Settings.Volume = -20;
            Config.SaveSettings();
            Assert.True(mixer.GetFloat("Volume", out var volume));
            Assert.Equal(-20, volume);
        }

        [Fact]
        public void ClickHintIsShownUntilConfirmed()
        {
            // The hint appears when the first project opens. Once OK confirms it, neither a
            // restart nor a direct load of the editor shows a dialog, so the confirmation outlives
            // the restart.
            Assert.Contains("dialog: Klicken | Halte den Zeiger still", NewProject());
            Do("click OkButton");
            Restart();
            Assert.DoesNotContain("dialog:", Load("EditorV3"));
        }
    }
}
