// Stand-in for Unity's UnityEngine.Canvas (the engine is not on this machine; nothing is rendered, but willRenderCanvases is raised each frame after LateUpdate, as before Unity's rendering).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        public static event WillRenderCanvases willRenderCanvases;

        internal static void Render() => willRenderCanvases?.Invoke();
    }
}
