/*
 * Base for every editing tool. It holds the grid, view, layer mask, config and sound library, plus
 * one action manager shared by all tools through a static field, so undo and redo span the actions
 * of every tool in one history. The static Undo, Redo and query helpers do nothing, or return
 * false, until a tool has been constructed.
 */
using System;
using Data;
using UnityEngine;
using VoxelEditor.Actions;

namespace VoxelEditor.JALLELIXTools
{
    public abstract class VoxelTool
    {
        protected VoxelGrid grid;
        protected Configuration config;

        protected LayerMask voxelModelLayerMask;
        protected VoxelGridView view;
        protected static ActionManager actionManager;
        protected SoundLibrary lib;

        private const float TOLERANCE = 0.01f;

        protected VoxelTool(VoxelGrid grid, LayerMask voxelModelLayerMask, VoxelGridView view)
        {
            this.grid = grid;
            config = Configuration.Instance;
            lib = config.EditorConfig.soundLibrary;
            this.voxelModelLayerMask = voxelModelLayerMask;
            this.view = view;

            if (VoxelTool.actionManager == null)
            {
                VoxelTool.actionManager = new ActionManager();
            }
        }

        /// <summary>
        /// Accepts only normals within 0.01 of one signed axis. For example, (0, -1, 0) passes, but
        /// (0.7, 0.7, 0) from a slanted surface fails, so tools only build off flat, axis-aligned
        /// faces.
        /// </summary>
        protected bool IsValidNormal(Vector3 n)
        {
            var xa = Math.Abs(Mathf.Abs(n.x) - 1) < TOLERANCE
                     && Math.Abs(n.y) < TOLERANCE
                     && Math.Abs(n.z) < TOLERANCE;

            var ya = Math.Abs(Mathf.Abs(n.y) - 1) < TOLERANCE
                     && Math.Abs(n.x) < TOLERANCE
                     && Math.Abs(n.z) < TOLERANCE;

            var za = Math.Abs(Mathf.Abs(n.z) - 1) < TOLERANCE
                     && Math.Abs(n.x) < TOLERANCE
                     && Math.Abs(n.y) < TOLERANCE;

            return xa || ya || za;
        }

        public static void Undo()
        {
            actionManager?.Undo();
        }

        public static void Redo()
        {
            actionManager?.Redo();
        }

        public static bool HasActionToUndo()
        {
            return actionManager != null && actionManager.HasActionToUndo();
        }

        public static bool HasActionToRedo()
        {
            return actionManager != null && actionManager.HasActionToRedo();
        }

        /// <summary>
        /// The clip and mixer group are looked up per sound type in the configured library and
        /// played through the shared audio source pool.
        /// </summary>
        protected void PlaySound(SoundType st)
        {
            global::Util.AudioSourcePool.Instance.Play(lib.GetSound(st), lib.GetMixerGroup(st));
        }
    }
}
