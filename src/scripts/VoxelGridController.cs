/*
 * Keeps the voxel grid, its view and the editing tools in step with pointer clicks and undo or
 * redo requests. Awake builds the grid, the ToolDirector and the lists of undo and redo
 * indicators. Start then subscribes to the active input provider and draws an initial voxel. Each
 * click that is not over UI is handed to the ToolDirector, and the undo/redo indicators are
 * refreshed from the static history on JALLELIXTools.VoxelTool. Replacing the grid also rebuilds
 * the view and the ToolDirector, because every tool holds the grid it was created with.
 */
using System.Collections.Generic;
using Data;
using TalreVan;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VoxelEditor {
    /// <summary>
    /// Needs a VoxelGridView on the same GameObject, because Awake fetches it with GetComponent.
    /// </summary>
    public class VoxelGridController : MonoBehaviour
    {
        protected Configuration config;
        
        [SerializeField] protected LayerMask uiLayerMask;
        [SerializeField] protected LayerMask voxelModeLayerMask;

        [SerializeField] private Tutorial.RecordTutorial recorder;
        
        [SerializeField] private Transform undoButton;
        [SerializeField] private Transform redoButton;

        protected VoxelGridView view;
        protected Data.VoxelGrid grid;
        protected TalreVan.IInputProvider input;
        protected Camera mainCamera;
        protected ToolDirector toolDirector;

        /// <summary>
        /// Indicators found on the direct children of undoButton and redoButton, switched on or off
        /// together by ChangeActivatableState.
        /// </summary>
        protected List<IActivatable> undoActivatables;
        protected List<IActivatable> redoActivatables;
        
        protected void Awake()
        {
            config = Configuration.Instance;
            
            view = GetComponent<VoxelGridView>();
            // The initial grid size comes from the settings, so a grid loaded later must write its
            // own dimension back (see SetGrid).
            grid = new Data.VoxelGrid(config.Settings.GridDimension);
            mainCamera = Camera.main;
            
            config.EditorConfig.selectedMaterial = config.EditorConfig.startMaterial;
            // The ToolDirector hands this grid instance and view to every tool, so it must be
            // rebuilt whenever the grid is replaced.
            toolDirector = new ToolDirector(grid, voxelModeLayerMask,view);

            undoActivatables = new List<IActivatable>();
            redoActivatables = new List<IActivatable>();
            
            // Iterating a Transform visits only its direct children, so indicators nested deeper
            // are not collected.
            foreach (Transform b in undoButton)
            {
                if (b.TryGetComponent<IActivatable>(out IActivatable comp))
                {
                    undoActivatables.Add(comp);
                }
            }
            foreach (Transform b in redoButton)
            {
                if (b.TryGetComponent<IActivatable>(out IActivatable comp))
                {
                    redoActivatables.Add(comp);
                }
            }
        }

        protected void Start()
        {
            // The provider is read in Start rather than Awake, so InputController.Instance is
            // expected to be set up by then.
            input = InputController.Instance.ActiveInputProvider;
            input.OnClick += OnClick;
            // When the provider changes, the handler is moved from the old provider to the new
            // one, so clicks are never delivered twice.
            InputController.Instance.OnProviderChanged += () =>
            {
                if (input != null)
                {
                    input.OnClick -= OnClick;
                }

                input = InputController.Instance.ActiveInputProvider;
                input.OnClick += OnClick;
            };
            
            // Seeds the empty grid with one voxel at the world origin in the selected material,
            // which gives the first clicks a surface to hit.
            grid.AddVoxelUnchecked(Util.VoxelUtil.UnityPositionToVoxelPosition(Vector3.zero), config.EditorConfig.selectedMaterial);
            view.CreateCubesFromVoxelGrid(grid);
            Configuration.Instance.EditorConfig.ToolType = ToolType.ADD;
            ChangeActivatableState();
        }

        /// <summary>
        /// Screen position of a click or tap, turned into a camera ray for the UI checks and the
        /// active tool.
        /// </summary>
        protected void OnClick(Vector2 pointerPosition)
        {
            var ray =  mainCamera.ScreenPointToRay(pointerPosition);
            // Refreshed before the early returns as well, so the indicators stay current even when
            // the click lands on UI.
            ChangeActivatableState();

            // The physics ray is limited to 200 units and only tests uiLayerMask, so world-space
            // UI colliders block the tool.
            if (Physics.Raycast(ray, 200, uiLayerMask))
            {
                return;
            }
            
            // Catches clicks over EventSystem UI such as screen-space canvases, which the physics
            // raycast does not see.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            // Clicks are recorded only after both UI checks pass, so the recording holds voxel
            // clicks only.
            if (recorder != null)
            {
                recorder.RecordVoxelClick(pointerPosition);
            }
            
            toolDirector.CallTool(ray);

            // Run again after the tool, because a tool action can create the first undo step or
            // clear the redo steps.
            ChangeActivatableState();
        }

        private void ChangeActivatableState()
        {
            foreach (var c in undoActivatables)
            {
                c.Active = JALLELIXTools.VoxelTool.HasActionToUndo();
            }
            foreach (var c in redoActivatables)
            {
                c.Active = JALLELIXTools.VoxelTool.HasActionToRedo();
            }
        }

        /// <summary>
        /// Replacing the grid writes its dimension into the settings, redraws the view and builds a
        /// new ToolDirector so the tools edit the new grid.
        /// </summary>
        protected void SetGrid(Data.VoxelGrid vg)
        {
            grid = vg;
            config.Settings.GridDimension = grid.dimension;
            view.CreateCubesFromVoxelGrid(vg);
            toolDirector = new ToolDirector(grid, voxelModeLayerMask, view);
        }

        /// <summary>
        /// The history is static on JALLELIXTools.VoxelTool and changes the grid in place, so the
        /// view is redrawn from the same grid object.
        /// </summary>
        public void Undo()
        {
            JALLELIXTools.VoxelTool.Undo();
            view.CreateCubesFromVoxelGrid(grid);
            ChangeActivatableState();
        }
        
        public void Redo()
        {
            JALLELIXTools.VoxelTool.Redo();
            view.CreateCubesFromVoxelGrid(grid);
            ChangeActivatableState();
        }

        public Data.VoxelGrid Grid
        {
            get => grid;
            set => SetGrid(value);
        }

        public void ToggleToolLock()
        {
            toolDirector.Locked = !toolDirector.Locked;
        }

        /// <summary>
        /// Takes an int so UI events can pass the axis; the value is cast directly to
        /// Actions.MirrorAxis without a range check.
        /// </summary>
        public void Mirror(int axis)
        {
            toolDirector.MirrorAxis((Actions.MirrorAxis) axis);
        }

        /// <summary>
        /// Marks the face in the grid data and then redraws the whole view to show it.
        /// </summary>
        public void HighlightFace(Vector3Int position, HighlightedFace face)
        {
            grid.HighlightFace(position, face);
            view.CreateCubesFromVoxelGrid(grid);
        }
    }
}
