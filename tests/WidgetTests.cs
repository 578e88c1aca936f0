/*
 * Tests the UI widgets, input, layout, debug views and export helpers by loading a scene, driving
 * it with scripted commands through Do (click, wait, point, type) and asserting on components
 * looked up by name. Do and Load return the output text produced while running, so tests can check
 * log lines and exceptions as strings. Make builds extra objects inside a Player.Hold callback,
 * and Press finds virtual keyboard keys by their label text before clicking them. Some tests
 * change Configuration.Instance values, such as the cursor scale and the start material colour,
 * before loading a scene so the scene picks them up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using Example;
using TalreVan;
using TMPro;
using UI.Dialogs;
using UI.EditorUI;
using UI.Elements;
using UI.Keyboard;
using UI.Toggle;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;
using Util;
using VoxelEditor;
using VoxelEditor.JALLELIXDebug;
using VoxelEditor.Util;
using Xunit;
using static Example.Scenes;
using ContentType = TMPro.TMP_InputField.ContentType;
using Object = UnityEngine.Object;

namespace Tests
{
    public class WidgetTests : GameTest
    {
        // an object built as the scene builder does: its fields set before Awake
        static T Make<T>(string name, Action<T> setUp = null, params Type[] before) where T : Component
        {
            // c is assigned inside the callback and read after Hold returns, so the method returns
            // whatever the callback stored.
            T c = null;
            Player.Hold(() =>
            {
                var go = new GameObject(name);
                // Components in before are added ahead of T on the same object;
                // ObjExporterAndZipEncoder uses this to give a MeshRenderer a MeshFilter beside
                // it.
                foreach (var t in before) go.AddComponent(t);
                c = go.AddComponent<T>();
                // setUp runs right after AddComponent within the same callback; a null setUp is
                // skipped.
                setUp?.Invoke(c);
            });
            return c;
        }

        /// <summary>
        /// GetComponentInChildren also searches the component's own object and by default skips
        /// inactive children, so this returns the first active label found.
        /// </summary>
        static TMP_Text Label(Component c) => c.GetComponentInChildren<TMP_Text>();

        // clicks on the virtual keyboard's keys with these labels
        string Press(params string[] labels) => string.Concat(labels.Select(l => Do("click " + Object.FindObjectsOfType<Key>().First(k => Label(k).text == l).name)));

        /// <summary>
        /// Looked up again on every access, so each read reflects the field in the currently loaded
        /// scene.
        /// </summary>
        static TMP_InputField Email => Find<TMP_InputField>("LoginEmail");

        [Fact]
        public void Dialogs()
        {
            Load("StartMenuV3");
            // The handlers write into answer, which records which button's callback fired.
            var answer = "";
            var d = new Dialog(DialogType.WARNING, DialogButtonType.OK_AND_CANCEL);
            d.OnCancel += () => answer = "cancel";
            d.SetOkBtnText("Ja");
            d.SetCancelBtnText("Nein");
            d.SetOkBtnIcon("\ue547");
            d.SetCancelBtnIcon("\ue53f");
            d.ShowDialog("Titel", "Text", true);
            var canvas = Object.FindObjectOfType<DialogCanvas>();
            // The clone name shows which canvas the WARNING type instantiated; the four texts are
            // read in the order OK text, cancel text, OK icon, cancel icon and must match what the
            // setters were given.
            Assert.Equal("WarningDialogCanvas(Clone) Ja Nein \ue547 \ue53f", canvas.name + " " + string.Join(" ",
                new[] { "okButtonText", "cancelButtonText", "okButtonIcon", "cancelButtonIcon" }.Select(f => Get<TMP_Text>(canvas, f).text)));
            Assert.True(Get<GameObject>(canvas, "blackBackground").activeSelf);
            // A short wait is enough for the shown dialog to report its title and text in the
            // output as "Titel | Text".
            Assert.Contains("dialog: Titel | Text", Do("wait 0.01"));
            Do("click CancelButton");
            Assert.Equal("cancel", answer);
            // Clicking cancel both fires OnCancel and removes the canvas from the scene.
            Assert.Null(Object.FindObjectOfType<DialogCanvas>());
            d = new Dialog(DialogType.ERROR, DialogButtonType.OK);
            d.OnOk += () => answer = "ok";
            d.ShowDialog("E", "F");
            // An OK-only dialog keeps its cancel button inactive.
            Assert.False(Get<Button>(Object.FindObjectOfType<DialogCanvas>(), "cancelButton").gameObject.activeSelf);
            Do("click OkButton");
            Assert.Equal("ok", answer);
        }

        [Fact]
        public void VirtualKeyboard()
        {
            Load("StartMenuV3");
            Press("q");
            Do("click KeyCaps");
            Press("W", "e");
            // After a single KeyCaps click, W is typed and e follows in lowercase, so one click
            // shifts only the next key; after two clicks both R and T come out in capitals.
            Do("click KeyCaps", "click KeyCaps");
            Press("R", "T");
            Do("click KeyCaps");
            Press("@");
            Do("click KeySwitch");
            // On the symbol layout the switch key is labelled "abc".
            Assert.Equal("abc", Find<TMP_Text>("KeySwitchLabel").text);
            Press("1");
            // Two Enter clicks leave a single newline in the text.
            Do("click KeySwitch", "click KeySpace", "click KeyEnter", "click KeyEnter");
            Assert.Equal("qWeRT@1 \n", Email.text);
            // Delete removes the trailing newline, leaving "qWeRT@1 " with the caret at the end;
            // two Left clicks move the caret before the "1", so the "a" typed next lands between
            // "@" and "1".
            Do("click KeyDelete", "click KeyLeft", "click KeyLeft");
            Press("a");
            Assert.Equal("qWeRT@a1 ", Email.text);
        }

        [Theory]
        [InlineData(ContentType.Standard, "q.1")]
        [InlineData(ContentType.Password, "q.1")]
        [InlineData(ContentType.IntegerNumber, "1")]
        [InlineData(ContentType.Pin, "1")]
        [InlineData(ContentType.DecimalNumber, ".1")]
        [InlineData(ContentType.Alphanumeric, "q1")]
        [InlineData(ContentType.Autocorrected, null)]
        [InlineData(ContentType.Name, null)]
        [InlineData(ContentType.EmailAddress, null)]
        [InlineData(ContentType.Custom, null)]
        public void KeyRefusesWhatContentTypeRefuses(ContentType type, string typed)
        {
            Load("StartMenuV3");
            Email.contentType = type;
            // o joins the output of every click, so an exception raised by any key shows up in it.
            var o = Press("q", ".") + Do("click KeySwitch") + Press("1");
            Assert.Equal(typed ?? "", Email.text);
            // For the content types given null, the keys throw NotSupportedException and nothing
            // is typed; the other types keep only the characters they accept.
            Assert.Equal(typed == null, o.Contains("NotSupportedException"));
        }

        [Fact]
        public void Pointer()
        {
            // Set before loading so the editor's cursor starts with this scale, as checked further
            // down.
            Configuration.Instance.Settings.CursorScale = 1.5f;
            Load("EditorV3");
            var input = InputController.Instance.ActiveInputProvider;
            var events = new List<string>();
            input.OnPress += _ => events.Add("press");
            input.OnRelease += _ => events.Add("release");
            input.OnClick += _ => events.Add("click");
            // The pointer is placed over the voxel at (15,15,15), offset half a unit back along z,
            // so it rests on that voxel's front face.
            var p = Camera.main.WorldToScreenPoint(VoxelUtil.VoxelPositionToUnityPosition(new Vector3Int(15, 15, 15)) + Vector3.back * 0.5f);
            Player.SetMouse(p, false);
            Do("wait 0.5");
            // Holding the pointer still fills the cursor gradually; about halfway through the
            // dwell the fill is between 0.3 and 0.7.
            Assert.InRange(Find<Image>("Cursor").fillAmount, 0.3f, 0.7f);
            Do("wait 0.6");
            // A completed dwell raises only a click, with no press or release, and adds a voxel at
            // z 14 in front of the pointed face before resetting the fill to 0.
            Assert.Equal(new[] { "click" }, events);
            Assert.NotNull(Grid.GetVoxelUnchecked(15, 15, 14));
            Assert.Equal(0, Find<Image>("Cursor").fillAmount);
            Assert.Equal(Vector3.one * 1.5f, Find<Transform>("Cursor").localScale);
            Do("point 100 200");
            // An explicit point command raises press, release and click in that order.
            Assert.Equal(new[] { "click", "press", "release", "click" }, events);
            Assert.Contains("missing argument: point 100", Do("point 100"));
            var cam = Camera.main;
            // ScreenPointToRay gives a unit direction, so the cursor sits one unit in front of the
            // camera along the ray through the pointed pixel.
            Assert.Equal(cam.transform.position + cam.ScreenPointToRay(new Vector2(100, 200)).direction, Find<Transform>("Cursor").position);
        }

        [Fact]
        public void Toggles()
        {
            Load("StartMenuV3");
            var password = Find<TMP_InputField>("LoginPassword");
            Do("click LoginTab", "click LoginPasswordVisibility");
            var shown = password.contentType;
            Do("click LoginPasswordVisibility");
            // The visibility button switches the password field to Standard and back to Password.
            Assert.Equal((ContentType.Standard, ContentType.Password), (shown, password.contentType));
            Load("EditorV3");
            var icon = Find<TMP_Text>("LockCameraButtonLabel");
            Do("click LockCameraButton");
            var alternative = icon.text;
            Do("click LockCameraButton");
            // The lock camera label alternates between two icon strings on each click.
            Assert.Equal(("\ue897", "\ue898"), (alternative, icon.text));
            var sub = Find<ToggleSubmenu>("ShapeTools");
            Do("click ShapeToolsButton");
            var hidden = !sub.gameObject.activeSelf;
            Do("click ShapeToolsButton");
            // Locking a submenu while it is shown hides it, and unlocking shows it again.
            sub.Locked = true;
            Assert.True(hidden && !sub.gameObject.activeSelf);
            sub.Locked = false;
            Assert.True(sub.gameObject.activeSelf);
        }

        [Fact]
        public void SelectionStateAndPressedButtons()
        {
            Load("EditorV3");
            SelectionHandler a = Find<SelectionHandler>("AddToolButton"), b = Find<SelectionHandler>("SphereShapeToolButton");
            Do("wait 0.3");
            Assert.True(a.IsSelected && Scenes.Find("AddToolButtonBorder").activeSelf);
            // About 0.3 seconds after loading, the selected tool's border is shown and scaled to
            // 1.05.
            Assert.Equal(1.05f, Scenes.Find("AddToolButtonBorder").transform.localScale.x, 3);
            Do("click SphereShapeToolButton", "wait 0.3");
            Assert.Equal((false, true, ToolType.SPHERE_SHAPE), (a.IsSelected, b.IsSelected, Configuration.Instance.EditorConfig.ToolType));
            // Once deselected, the border is hidden and its scale settles at 0.9.
            Assert.Equal((false, 0.9), (Scenes.Find("AddToolButtonBorder").activeSelf, Math.Round(Scenes.Find("AddToolButtonBorder").transform.localScale.x, 3)));
            Do("click AddToolButton");
            a.Locked = true;
            Do("click SphereShapeToolButton");
            // A locked handler is deselected when another button is clicked, and on unlocking it
            // comes back selected beside the button clicked meanwhile.
            Assert.False(a.IsSelected);
            a.Locked = false;
            Assert.True(a.IsSelected && b.IsSelected);
            var state = Find<ChangeButtonState>("SphereShapeToolButton");
            state.Active = false;
            // An inactive ChangeButtonState makes its button non-interactable, dims the label's
            // alpha to 0.502 and hides the border; activating it restores interactability and full
            // alpha.
            Assert.Equal((false, 0.502f, false), (state.GetComponent<Button>().interactable, Label(state).color.a, Scenes.Find("SphereShapeToolButtonBorder").activeSelf));
            state.Active = true;
            Assert.Equal((true, 1f), (state.GetComponent<Button>().interactable, Label(state).color.a));
            // a locked handler, clicked, leaves the selection; a border shown while it hides stays shown
            Do("click AddToolButton");
            b.Locked = true;
            Do("click SphereShapeToolButton");
            Assert.True(a.IsSelected);
            b.Locked = false;
            Do("click SphereShapeToolButton", "click AddToolButton", "wait 0.3");
            Assert.True(Scenes.Find("AddToolButtonBorder").activeSelf);
            // the keyboard's field, pressed while it is selected, puts the keyboard's caret at its end
            Load("StartMenuV3");
            // Typing "ab" and pressing Left twice puts the keyboard caret at the start, and
            // clicking the field while it is selected moves the caret back to the end, so the
            // following "c" is appended.
            Do("click LoginTab", "type LoginEmail ab", "click KeyLeft", "click KeyLeft", "click LoginEmail");
            Press("c");
            Assert.Equal("abc", Email.text);
        }

        [Fact]
        public void Effects()
        {
            Load("EditorV3");
            var glow = Find<ButtonGlowEffect>("AddToolButtonGlow");
            var bar = Find<LoadingBarEffect>("SaveButtonProgress");
            glow.Receive(0.5f); // what the cursor hands on to the receivers under the pointer
            bar.Receive(0.5f);
            Do("wait 0.01");
            // One frame after Receive, the glow scale and the bar fill both equal the received
            // 0.5.
            Assert.Equal((0.5f, 0.5f), (glow.transform.localScale.x, bar.GetComponent<Image>().fillAmount));
            Do("wait 0.3");
            // Without further Receive calls, both fall back to 0 within 0.3 seconds.
            Assert.Equal((0f, 0f), (glow.transform.localScale.x, bar.GetComponent<Image>().fillAmount));
            Load("StartMenuV3");
            var key = Scenes.Find("KeyEnter").transform;
            Do("click KeyEnter", "wait 0.2");
            // A clicked key shrinks to between 0.85 and 0.95 in scale during its press animation
            // and is back at 1 after another 0.3 seconds.
            Assert.InRange(key.localScale.x, 0.85f, 0.95f);
            Do("wait 0.3");
            Assert.Equal(1f, key.localScale.x, 3);
        }

        [Fact]
        public void LayoutAndElements()
        {
            Load("MainMenuV3");
            Do("click TutorialsTab");
            var grid = Find<FlexGridLayout>("TutorialsCards");
            for (int i = 0; i < 3; i++) Make<RectTransform>("Cell" + i).SetParent(grid.transform, false);
            grid.CalculateLayoutInputHorizontal(); // Unity's layout pass
            // GetChild(3) is the fourth child, so the grid already holds at least one child before
            // the three cells are added; that child is laid out at 50 by 50 at (75, -75).
            var cell = (RectTransform)grid.transform.GetChild(3);
            Assert.Equal((new Vector2(50, 50), new Vector2(75, -75)), (cell.sizeDelta, cell.anchoredPosition));
            var marker = Find<RectTransform>("CursorMarker90");
            Assert.Equal((0, 50), ((int)Math.Round(marker.anchoredPosition.x), (int)Math.Round(marker.anchoredPosition.y)));
            Do("click SettingsTab");
            var cursorScale = Find<Slider>("CursorScaleSlider");
            Do("click CursorScaleSliderPlus");
            // One plus click raises the slider from its starting value to 110 and the label
            // follows; two minus clicks then give 90, so each click moves it by 10.
            Assert.Equal((110f, "110"), (cursorScale.value, Find<TMP_Text>("CursorScaleSliderValue").text));
            Do("click CursorScaleSliderMinus", "click CursorScaleSliderMinus");
            Assert.Equal("90", Find<TMP_Text>("CursorScaleSliderValue").text);

            var red = Configuration.Instance.EditorConfig.startMaterial;
            red.color = new Color(1, 0, 0);
            Load("TutorialEditorV2");
            // The swatch in the tutorial editor shows the colour set on startMaterial before the
            // scene was loaded.
            Assert.Equal(red.color, Find<Image>("MaterialSwatch").color);
            var mask = Find<RaycastMask>("TutorialOverlay");
            mask.GetComponent<Image>().sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            Assert.True(mask.IsRaycastLocationValid(new Vector2(10, 10), null));
            var cutout = Find<CutoutMask>("TutorialOverlay");
            // The cutout renders with a different material instance than the one assigned to it.
            Assert.NotSame(cutout.material, cutout.materialForRendering);
            // A 1000 by 1000 screen is reported as 1333:1000 with Screen.width 1333, while 1920 by
            // 1080 keeps its size.
            Assert.Equal("1333:1000 1333", Resolution(1000, 1000));
            Assert.Equal("1920:1080 1920", Resolution(1920, 1080));
        }

        string Resolution(int width, int height)
        {
            // The screen size is set before loading so the scene starts at that size; the result
            // joins the debug text and the width the screen actually ended up with.
            Player.SetScreen(width, height);
            Load("StartMenuV3");
            return Find<TMP_Text>("ResolutionDebug").text + " " + Screen.width;
        }

        [Fact]
        public void DebugViews()
        {
            Assert.Contains("log: ActiveInputProvider: ", Load("EditorV3"));
            // Pointing and then clicking at (100, 200) sets both the current and the last click
            // position shown by the debug text.
            Do("point 100 200", "wait 0.01"); // the text is written the frame after
            var text = Find<TMP_Text>("InputDebugText").text;
            Assert.Contains("Current Position: (100.0, 200.0)", text);
            Assert.Contains("Last Click Position: (100.0, 200.0)", text);
            Assert.Equal("Eye Tracking not supported", Find<TMP_Text>("EyeTrackingText").text);
            Find<ARFaceManager>("ARFaceManager").subsystem = new XRFaceSubsystem(true);
            var face = Scenes.Find("ARFace");
            face.SetActive(false);
            // Deactivating and reactivating the face after assigning a supporting subsystem
            // updates the eye tracking text.
            face.SetActive(true);
            Assert.Equal("Eye Tracking supported", Find<TMP_Text>("EyeTrackingText").text);
            Transform left = Make<Transform>("Left"), right = Make<Transform>("Right");
            // The session is in tracking state only for the Track call and is reset to None right
            // after.
            ARSession.state = ARSessionState.SessionTracking;
            face.GetComponent<ARFace>().Track(TrackingState.Tracking, left, right, Make<Transform>("Fixation"));
            ARSession.state = ARSessionState.None;
            // Track gives left and right a first child that is active while the face is tracked
            // and inactive under Limited tracking.
            Assert.True(left.GetChild(0).gameObject.activeSelf && right.GetChild(0).gameObject.activeSelf);
            face.GetComponent<ARFace>().Track(TrackingState.Limited, left, right, left);
            Assert.False(left.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void ObjExporterAndZipEncoder()
        {
            var grid = new VoxelGrid(new Vector3Int(32, 32, 32));
            Material red = Resources.Load<Material>("Materials/Red"), blue = Resources.Load<Material>("Materials/Blue");
            red.color = new Color(1, 0, 0);
            grid.AddVoxelUnchecked(new Vector3Int(1, 1, 1), red);
            grid.AddVoxelUnchecked(new Vector3Int(5, 1, 1), blue);
            // Zip and Unzip are checked to return the grid's text unchanged.
            Assert.Equal(grid.ToString(), ZipEncoder.Unzip(ZipEncoder.Zip(grid.ToString())));
            var mesh = new VoxelMesh();
            mesh.UpdateMesh(grid, 1);
            var obj = ObjExporter.VoxelMeshToObj(mesh, "model", "Cat");
            Assert.StartsWith("mtllib model.mtl\n\ng Cat\n\nv ", obj);
            // The two voxels are not adjacent, so each keeps all 6 faces of 2 triangles: 2 × 6 × 2
            // = 24 face lines.
            Assert.Equal(2 * 12, obj.Split('\n').Count(l => l.StartsWith("f ")));
            // The parent gets a MeshFilter first so the combined mesh has somewhere to go.
            var parent = Make<MeshRenderer>("Parent", null, typeof(MeshFilter));
            foreach (var (material, x) in new[] { (red, 0), (blue, 3) })
            {
                var child = Make<MeshFilter>("Child", f => f.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } });
                child.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
                child.transform.SetParent(parent.transform, false);
                child.transform.localPosition = new Vector3(x, 0, 0);
            }
            ObjExporter.CombineChildrenMeshs(parent.GetComponent<MeshFilter>(), parent);
            // Each child adds 3 vertices, so index 5 is the second child's Vector3.right moved by
            // its x of 3: (1,0,0) + (3,0,0) = (4,0,0).
            Assert.Equal(new Vector3(4, 0, 0), parent.GetComponent<MeshFilter>().sharedMesh.vertices[5]);
            // Each material gets its own usemtl group, and face indices are 1-based and continue
            // across the groups.
            Assert.Contains("usemtl Red\nusemap Red\nf 1/1/1 2/2/2 3/3/3\n\nusemtl Blue\nusemap Blue\nf 4/4/4 5/5/5 6/6/6\n",
                ObjExporter.MeshToString(parent.GetComponent<MeshFilter>(), "m", "o"));
            // Each material becomes a newmtl entry with a Kd line taken from its colour.
            Assert.Equal("newmtl Red\nKd 1 0 0\n\nnewmtl Blue\nKd 1 1 1\n\n", ObjExporter.MaterialsToString(parent));
        }
    }
}
