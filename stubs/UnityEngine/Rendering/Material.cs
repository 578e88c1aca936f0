// Stand-in for Unity's renderers, Material, Texture2D and Sprite (the engine is not on this machine): plain state, nothing is drawn.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        internal Material() { }
        public Material(Material source) { name = source.name; color = source.color; }

        // nothing is drawn, so shader values are not kept
        public void SetInt(string name, int value) { }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set => sharedMaterials = new[] { value };
        }

        // Unity hands out a copy owned by the renderer here; the game only assigns it
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // no pixels are kept: every pixel is opaque white
        public Color GetPixel(int x, int y) => Color.white;
    }

    public static class ImageConversion
    {
        // takes the size from the PNG's IHDR chunk; the pixels are not decoded
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[12] != 'I' || data[13] != 'H') return false;
            tex.width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            tex.height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }
}
