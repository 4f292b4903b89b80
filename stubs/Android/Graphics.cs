// Stand-in for Android.Graphics and Android.Text: plain values. A bitmap keeps its size and config
// and records what is drawn on it; no pixels are made.
using System;
using System.Collections.Generic;
using Java.Lang;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            Argb = argb;
        }

        public Color(int r, int g, int b) : this(unchecked((int)0xFF000000) | r << 16 | g << 8 | b)
        {
        }

        public int Argb { get; }
        public static Color White => new Color(-1);
        public static Color Transparent => new Color(0);
    }

    public class Bitmap
    {
        public sealed class Config
        {
            public static readonly Config Argb8888 = new Config("ARGB_8888");
            readonly string _name;

            Config(string name)
            {
                _name = name;
            }

            public override string ToString()
            {
                return _name;
            }
        }

        readonly Config _config;

        Bitmap(int width, int height, Config config, bool mutable)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            Width = width;
            Height = height;
            _config = config;
            IsMutable = mutable;
        }

        public int Width { get; }
        public int Height { get; }
        public bool IsMutable { get; }
        public bool IsRecycled { get; private set; }
        /// <summary>What was drawn on this bitmap, in order.</summary>
        public List<string> Drawn { get; } = new List<string>();

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height, config, true);
        }

        /// <summary>A copy of the given region; an immutable source covered whole is given back itself.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            if (x < 0 || y < 0 || x + width > source.Width || y + height > source.Height)
                throw new ArgumentException("region must lie within the source bitmap");
            if (!source.IsMutable && x == 0 && y == 0 && width == source.Width && height == source.Height)
                return source;
            return new Bitmap(width, height, source._config, false);
        }

        public Config GetConfig()
        {
            return _config;
        }

        public void Recycle()
        {
            IsRecycled = true;
        }
    }

    public class Shader : Java.Lang.Object
    {
        public enum TileMode
        {
            Clamp,
            Repeat,
            Mirror
        }
    }

    public class BitmapShader : Shader
    {
        /// <summary>
        /// This stub ignores the tile modes, while Android uses them when drawing outside the
        /// bitmap's bounds.
        /// </summary>
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY)
        {
            if (bitmap.IsRecycled)
                throw new ArgumentException("Cannot use a recycled bitmap");
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public class Paint
    {
        public bool AntiAlias { get; set; }
        public Shader Shader { get; private set; }

        public Shader SetShader(Shader shader)
        {
            Shader = shader;
            return shader;
        }
    }

    public class Canvas
    {
        readonly Bitmap _bitmap;

        public Canvas(Bitmap bitmap)
        {
            if (!bitmap.IsMutable)
                throw new InvalidOperationException("Immutable bitmap passed to Canvas constructor");
            _bitmap = bitmap;
        }

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
            string shader = paint.Shader is BitmapShader s ? " shader " + s.Bitmap.Width + "x" + s.Bitmap.Height : "";
            _bitmap.Drawn.Add(FormattableString.Invariant($"circle {cx},{cy} r {radius}{shader}{(paint.AntiAlias ? " antialias" : "")}"));
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
    }
}

namespace Android.Text
{
    public enum SpanTypes
    {
        ExclusiveExclusive = 33
    }

    public interface IEditable : ICharSequence
    {
    }

    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    /// <summary>Text with spans; the text itself is what is shown.</summary>
    public class SpannableString : Java.Lang.Object, IEditable
    {
        readonly string _text;
        readonly List<object> _spans = new List<object>();

        public SpannableString(string source)
        {
            _text = source ?? throw new NullReferenceException();
        }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            // This stub throws .NET's IndexOutOfRangeException, where Android throws Java's
            // IndexOutOfBoundsException.
            if (start < 0 || end > _text.Length || start > end)
                throw new IndexOutOfRangeException($"span {start}..{end} of length {_text.Length}");
            _spans.Add(what);
        }

        public int Length()
        {
            return _text.Length;
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        /// <summary>
        /// This stub drops the color, so the span holds none, unlike Android's span, which keeps it
        /// for drawing and for GetForegroundColor.
        /// </summary>
        public ForegroundColorSpan(Android.Graphics.Color color)
        {
        }
    }
}
