// Stand-in for Android.Graphics: a Bitmap remembers the names of the drawables drawn on it and
// how it was turned, so a marker's icon reads as "icon_map_tractor_990066+icon_map_offline".
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly uint _argb;

        private Color(uint argb) => _argb = argb;

        public static Color LightGray => new Color(0xFFD3D3D3);
        public static Color Transparent => new Color(0);

        /// <summary>
        /// Alpha is forced to full here, so an "#AARRGGBB" string loses its alpha, and a string
        /// without '#' is still parsed as hex. Android keeps the given alpha and treats a string
        /// without '#' as a colour name.
        /// </summary>
        public static Color ParseColor(string colorString) =>
            new Color(0xFF000000 | uint.Parse(colorString.TrimStart('#'), NumberStyles.HexNumber));

        internal bool IsTransparent => _argb >> 24 == 0;

        public override string ToString() => "#" + (_argb & 0xFFFFFF).ToString("x6");
    }

    public class Paint : Java.Lang.Object
    {
    }

    public class Matrix : Java.Lang.Object
    {
        internal float Rotation;

        public bool PostRotate(float degrees)
        {
            Rotation += degrees;
            return true;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal readonly List<string> Drawn = new();
        internal float Rotation;

        public int Width { get; private set; }
        public int Height { get; private set; }

        internal string Name => string.Join("+", Drawn) + (Rotation == 0 ? "" : $" turned {Rotation:0.#}");

        public Config GetConfig() => Config.Argb8888;

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap { Width = width, Height = height };

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var bitmap = CreateBitmap(dstWidth, dstHeight, Config.Argb8888);
            bitmap.Drawn.AddRange(src.Drawn);
            bitmap.Rotation = src.Rotation;
            return bitmap;
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var bitmap = CreateScaledBitmap(source, width, height, filter);
            bitmap.Rotation += m.Rotation;
            return bitmap;
        }

        public class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }
    }

    public class Canvas : Java.Lang.Object
    {
        internal readonly Bitmap Bitmap;

        public Canvas(Bitmap bitmap) => Bitmap = bitmap;

        public int Width => Bitmap.Width;
        public int Height => Bitmap.Height;

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) => Bitmap.Drawn.AddRange(bitmap.Drawn);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        private readonly string _name;

        internal Drawable(string name) => _name = name;

        /// <summary>
        /// Fixed at 1 in this stub, while Android gives the drawable's own size, or -1 when it has
        /// none.
        /// </summary>
        public int IntrinsicWidth => 1;
        public int IntrinsicHeight => 1;

        public void SetBounds(int left, int top, int right, int bottom) { }

        public void Draw(Canvas canvas) => canvas.Bitmap.Drawn.Add(_name);
    }
}
