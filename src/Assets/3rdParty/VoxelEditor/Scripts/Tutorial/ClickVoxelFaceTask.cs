/*
 * Tutorial step that highlights one face of one voxel and completes only when the user clicks
 * exactly that face. It listens to clicks from the active input provider and, when the provider
 * changes, moves its handler to the new one. Complete removes both subscriptions and the
 * highlight. Voxel position and face are JSON properties, so a recorded task replays them.
 */
using System;
using Data;
using TalreVan;
using Newtonsoft.Json;
using UnityEngine;
using VoxelEditor.Util;

namespace VoxelEditor.Tutorial
{
    [Serializable]
    public class ClickVoxelFaceTask : TutorialTask
    {
        [JsonProperty] private Vector3Int voxelPos;
        [JsonProperty] private HighlightedFace face;

        private IInputProvider input;
        private Action onProviderChanged;


        private Camera mainCamera;
        private TutorialVoxelGridController controller;

        public override string Name => this.name + " Voxel";

        public ClickVoxelFaceTask(string name, string discription, Vector3Int voxelPos, Vector3 direction) : base(name,
            discription)
        {
            this.voxelPos = voxelPos;
            // The direction is stored as a face enum, which is what serialisation keeps and what
            // the highlight uses.
            face = VoxelGrid.DirectionToFace(direction);
        }

        public override void StartTask()
        {
            input = InputController.Instance.ActiveInputProvider;

            input.OnClick += TryHitSelectedPosition;
            // Kept in a field so Complete can unsubscribe this exact delegate.
            InputController.Instance.OnProviderChanged += onProviderChanged = () =>
            {
                if (input != null)
                {
                    input.OnClick -= TryHitSelectedPosition;
                }

                input = InputController.Instance.ActiveInputProvider;
                input.OnClick += TryHitSelectedPosition;
            };

            controller = UnityEngine.Object.FindObjectOfType<TutorialVoxelGridController>();
            mainCamera = Camera.main;
            controller.HighlightFace(voxelPos, face);
        }

        protected override void Complete()
        {
            controller.HighlightFace(voxelPos, HighlightedFace.NONE);
            input.OnClick -= TryHitSelectedPosition;
            InputController.Instance.OnProviderChanged -= onProviderChanged;
            InvokeOnCompleted();
        }

        protected override void UpdateProgress()
        {
            progress = 1;
            InvokeOnProgress(progress, name);
        }

        private void TryHitSelectedPosition(Vector2 pointerPos)
        {
            if (!controller.IsValidVoxelClick(pointerPos, out var pos, out var normal))
            {
                return;
            }

            // Both the cell and the face must match; the face is compared by turning the stored
            // face back into its direction vector.
            if (VoxelUtil.UnityPositionToVoxelPosition(pos) == voxelPos
                && normal == VoxelMesh.directions[(int) face])
            {
                // The matching click is handed to the grid controller's own click handling.
                controller.ValidClick(pointerPos);

                UpdateProgress();
                Complete();
            }
        }
    }
}
