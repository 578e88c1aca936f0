using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Data;
using TalreVan;
using TMPro;
using UI;
using UI.Dialogs;
using UI.EditorUI;
using UI.Effects;
using UI.Elements;
using UI.Keyboard;
using UI.Toggle;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;
using Util;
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
            T c = null;
            Player.Hold(() =>
            {
                var go = new GameObject(name);
                foreach (var t in before) go.AddComponent(t);
                c = go.AddComponent<T>();
                setUp?.Invoke(c);
            });
            return c;
        }

        static TMP_Text Label(Component c) => c.GetComponentInChildren<TMP_Text>();

        // clicks on the virtual keyboard's keys with these labels
        string Press(params string[] labels) => string.Concat(labels.Select(l => Do("click " + Object.FindObjectsOfType<Key>().First(k => Label(k).text == l).name)));

        static TMP_InputField Email => Find<TMP_InputField>("LoginEmail");

        [Fact]
        public void Dialogs()
        {
            Load("StartMenuV3");
            var answer = "";
            var d = new Dialog(DialogType.WARNING, DialogButtonType.OK_AND_CANCEL);
            d.OnCancel += () => answer = "cancel";
            d.SetOkBtnText("Ja");
            d.SetCancelBtnText("Nein");
            d.SetOkBtnIcon("\ue547");
            d.SetCancelBtnIcon("\ue53f");
            d.ShowDialog("Titel", "Text", true);
            var canvas = Object.FindObjectOfType<DialogCanvas>();
            Assert.Equal("WarningDialogCanvas(Clone) Ja Nein \ue547 \ue53f", canvas.name + " " + string.Join(" ",
                new[] { "okButtonText", "cancelButtonText", "okButtonIcon", "cancelButtonIcon" }.Select(f => Get<TMP_Text>(canvas, f).text)));
            Assert.True(Get<GameObject>(canvas, "blackBackground").activeSelf);
            Assert.Contains("dialog: Titel | Text", Do("wait 0.01"));
            Do("click CancelButton");
            Assert.Equal("cancel", answer);
            Assert.Null(Object.FindObjectOfType<DialogCanvas>());
            d = new Dialog(DialogType.ERROR, DialogButtonType.OK);
            d.OnOk += () => answer = "ok";
            d.ShowDialog("E", "F");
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
            Do("click KeyCaps", "click KeyCaps");
            Press("R", "T");
            Do("click KeyCaps");
            Press("@");
            Do("click KeySwitch");
            Assert.Equal("abc", Find<TMP_Text>("KeySwitchLabel").text);
            Press("1");
            Do("click KeySwitch", "click KeySpace", "click KeyEnter", "click KeyEnter");
            Assert.Equal("qWeRT@1 \n", Email.text);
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
            var o = Press("q", ".") + Do("click KeySwitch") + Press("1");
            Assert.Equal(typed ?? "", Email.text);
            Assert.Equal(typed == null, o.Contains("NotSupportedException"));
        }

        [Fact]
        public void Pointer()
        {
            Configuration.Instance.Settings.CursorScale = 1.5f;
            Load("EditorV3");
            var input = InputController.Instance.ActiveInputProvider;
            var events = new List<string>();
            input.OnPress += _ => events.Add("press");
            input.OnRelease += _ => events.Add("release");
            input.OnClick += _ => events.Add("click");
            var p = Camera.main.WorldToScreenPoint(VoxelUtil.VoxelPositionToUnityPosition(new Vector3Int(15, 15, 15)) + Vector3.back * 0.5f);
            Player.SetMouse(p, false);
            Do("wait 0.5");
            Assert.InRange(Find<Image>("Cursor").fillAmount, 0.3f, 0.7f);
            Do("wait 0.6");
            Assert.Equal(new[] { "click" }, events);
            Assert.NotNull(Grid.GetVoxelUnchecked(15, 15, 14));
            Assert.Equal(0, Find<Image>("Cursor").fillAmount);
            Assert.Equal(Vector3.one * 1.5f, Find<Transform>("Cursor").localScale);
            Do("point 100 200");
            Assert.Equal(new[] { "click", "press", "release", "click" }, events);
            var cam = Camera.main;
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
            Assert.Equal((ContentType.Standard, ContentType.Password), (shown, password.contentType));
            var icon = Make<ToggleText>("Icon", t => Label(Set(t, "alternativeText", "\\uE53F")).text = "\\uE547", typeof(TextMeshProUGUI));
            var sub = Make<ToggleSubmenu>("Submenu");
            Do("wait 0.01");
            icon.Toggle();
            var alternative = Label(icon).text;
            icon.Toggle();
            Assert.Equal(("\ue53f", "\ue547"), (alternative, Label(icon).text));
            var hidden = !sub.gameObject.activeSelf;
            sub.Toggle();
            sub.Locked = true;
            Assert.True(hidden && !sub.gameObject.activeSelf);
            sub.Locked = false;
            Assert.True(sub.gameObject.activeSelf);
        }

        static T Btn<T>(string name, Action<T> setUp = null) where T : Component
        {
            T c = null;
            Player.Hold(() =>
            {
                c = Make(name, setUp, typeof(Image), typeof(Button));
                Make<TextMeshProUGUI>(name + "Label").transform.SetParent(c.transform, false);
            });
            return c;
        }

        [Fact]
        public void SelectionStateAndPressedButtons()
        {
            Load("StartMenuV3");
            var said = new List<string>();
            SelectionHandler Sel(string n) => Btn<SelectionHandler>(n, s =>
            {
                (s.OnSelected = new UnityEvent()).AddListener(() => said.Add(n + " on"));
                (s.OnDeselected = new UnityEvent()).AddListener(() => said.Add(n + " off"));
            });
            var a = Sel("A");
            var b = Sel("B");
            var state = Btn<ChangeButtonState>("State");
            Btn<PressedButton>("Pressed", p => (p.OnPress = new UnityEvent()).AddListener(() => said.Add("pressed")));
            Do("wait 0.01", "click A");
            Assert.Equal(new[] { "A on", "B off" }, said);
            a.Locked = true;
            Do("click B");
            Assert.False(a.IsSelected);
            a.Locked = false;
            Assert.True(a.IsSelected && b.IsSelected);
            Do("click Pressed");
            Assert.Equal("pressed", said[^1]);
            state.Active = false;
            Assert.Equal((false, 0.502f), (state.GetComponent<Button>().interactable, Label(state).color.a));
            state.Active = true;
            Assert.Equal((true, 1f), (state.GetComponent<Button>().interactable, Label(state).color.a));
        }

        [Fact]
        public void Effects()
        {
            Load("StartMenuV3");
            var highlight = Btn<HighlightButton>("Highlight").GetComponent<Image>();
            var glow = Make<ButtonGlowEffect>("Glow", null, typeof(RectTransform));
            var bar = Make<LoadingBarEffect>("Bar", null, typeof(Image));
            var border = Make<SelectionBorderEffect>("Border").transform;
            var key = Btn<KeyClickEffect>("KeyEffect").transform;
            Do("wait 0.5");
            Assert.NotEqual(Color.white, highlight.color);
            Object.Destroy(highlight.GetComponent<HighlightButton>());
            glow.Receive(0.5f);
            bar.Receive(0.5f);
            Do("wait 0.01");
            Assert.Equal((Color.white, 0.5f, 0.5f), (highlight.color, glow.transform.localScale.x, bar.GetComponent<Image>().fillAmount));
            Do("wait 0.3");
            Assert.Equal((0f, 0f), (glow.transform.localScale.x, bar.GetComponent<Image>().fillAmount));
            border.GetComponent<SelectionBorderEffect>().Show();
            Do("wait 0.5");
            Assert.Equal(1.05f, border.localScale.x, 3);
            border.GetComponent<SelectionBorderEffect>().Hide();
            Do("wait 0.5");
            Assert.Equal((0.9, false), (Math.Round(border.localScale.x, 3), border.gameObject.activeSelf));
            Do("click KeyEffect", "wait 0.2");
            Assert.InRange(key.localScale.x, 0.85f, 0.95f);
            Do("wait 0.3");
            Assert.Equal(1f, key.localScale.x, 3);
        }

        static string Resolution(int width, int height)
        {
            Player.SetScreen(width, height);
            return Label(Make<SetScreenResolution>("Resolution", r => Set(r, "supportedAspectRatios", new[] { new Vector2(16, 9), new Vector2(4, 3) }, "debug", Label(r)),
                typeof(TextMeshProUGUI))).text + " " + Screen.width;
        }

        [Fact]
        public void LayoutAndElements()
        {
            Load("StartMenuV3");
            var grid = Make<FlexGridLayout>("Grid", g => ((RectTransform)g.transform).sizeDelta = new Vector2(200, 200));
            for (int i = 0; i < 4; i++) Make<RectTransform>("Cell" + i).SetParent(grid.transform, false);
            grid.CalculateLayoutInputHorizontal();
            var cell = (RectTransform)grid.transform.GetChild(3);
            Assert.Equal((new Vector2(100, 100), new Vector2(150, -150)), (cell.sizeDelta, cell.anchoredPosition));
            var onCircle = Make<RectTransform>("OnCircle", c => Set(c.gameObject.AddComponent<PositionOnCircle>(), "angle", 90));
            onCircle.SetParent(grid.transform, false);
            var slider = Make<Slider>("Slider", s => s.maxValue = 10);
            var label = Make<ChangeSliderValue>("Value", c => Set(c, "slider", slider, "valueLabel", Label(c)), typeof(TextMeshProUGUI));
            var mask = Make<RaycastMask>("Mask", m => m.GetComponent<Image>().sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero));
            Do("wait 0.01");
            Assert.Equal((0, 100), ((int)Math.Round(onCircle.anchoredPosition.x), (int)Math.Round(onCircle.anchoredPosition.y)));
            label.ChangeValue(2.5f);
            Assert.Equal("2.5", Label(label).text);
            Assert.True(mask.IsRaycastLocationValid(new Vector2(10, 10), null));
            var red = new Material(Resources.Load<Material>("Materials/White")) { color = new Color(1, 0, 0) };
            var sprite = Make<SetSpriteColor>("Sprite", s => Set(s, "material", red), typeof(Image));
            typeof(SetSpriteColor).GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sprite, null); // the editor's
            Assert.Equal(red.color, sprite.GetComponent<Image>().color);
            var cutout = Make<CutoutMask>("Cutout");
            Assert.NotSame(cutout.material, cutout.materialForRendering);
            Assert.Equal("1333:1000 1333", Resolution(1000, 1000));
            Assert.Equal("1920:1080 1920", Resolution(1920, 1080));
        }

        [Fact]
        public void DebugViews()
        {
            Load("StartMenuV3");
            var view = Make<InputDebug>("InputDebug", d => Set(d, "debugText", Label(d)), typeof(TextMeshProUGUI), typeof(InputControllerDebug));
            Assert.Contains("log: ActiveInputProvider: ", Do("point 100 200"));
            Assert.Contains("Last Click Position: (100.0, 200.0)", Label(view).text);
            var eye = Make<Transform>("Eye").gameObject;
            EyeSpawner Spawner() => Make<EyeSpawner>("Face", s => { s.eyePrefab = eye; s.debugText = Label(s); }, typeof(ARFace), typeof(TextMeshProUGUI));
            Assert.Equal("Eye Tracking not supported", Spawner().debugText.text);
            Make<ARFaceManager>("FaceManager", m => m.subsystem = new XRFaceSubsystem(true));
            var spawner = Spawner();
            Assert.Equal("Eye Tracking supported", spawner.debugText.text);
            Transform left = Make<Transform>("Left"), right = Make<Transform>("Right");
            ARSession.state = ARSessionState.SessionTracking;
            spawner.GetComponent<ARFace>().Track(TrackingState.Tracking, left, right, Make<Transform>("Fixation"));
            ARSession.state = ARSessionState.None;
            Assert.True(left.GetChild(0).gameObject.activeSelf && right.GetChild(0).gameObject.activeSelf);
            spawner.GetComponent<ARFace>().Track(TrackingState.Limited, left, right, left);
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
            Assert.Equal(grid.ToString(), ZipEncoder.Unzip(ZipEncoder.Zip(grid.ToString())));
            var mesh = new VoxelMesh();
            mesh.UpdateMesh(grid, 1);
            var obj = ObjExporter.VoxelMeshToObj(mesh, "model", "Cat");
            Assert.StartsWith("mtllib model.mtl\n\ng Cat\n\nv ", obj);
            Assert.Equal(2 * 12, obj.Split('\n').Count(l => l.StartsWith("f ")));
            var parent = Make<MeshRenderer>("Parent", null, typeof(MeshFilter));
            foreach (var (material, x) in new[] { (red, 0), (blue, 3) })
            {
                var child = Make<MeshFilter>("Child", f => f.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } });
                child.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
                child.transform.SetParent(parent.transform, false);
                child.transform.localPosition = new Vector3(x, 0, 0);
            }
            ObjExporter.CombineChildrenMeshs(parent.GetComponent<MeshFilter>(), parent);
            Assert.Equal(new Vector3(4, 0, 0), parent.GetComponent<MeshFilter>().sharedMesh.vertices[5]);
            Assert.Contains("usemtl Red\nusemap Red\nf 1/1/1 2/2/2 3/3/3\n\nusemtl Blue\nusemap Blue\nf 4/4/4 5/5/5 6/6/6\n",
                ObjExporter.MeshToString(parent.GetComponent<MeshFilter>(), "m", "o"));
            Assert.Equal("newmtl Red\nKd 1 0 0\n\nnewmtl Blue\nKd 1 1 1\n\n", ObjExporter.MaterialsToString(parent));
        }
    }
}
