using System;
using System.Drawing;
using System.Globalization;

namespace Lorvator.Utility.LorvatorExtensions
{
    /// <summary>
    /// Extension methods shared by the parts: reading XML text values, US-English dates and
    /// rectangle fitting.
    /// </summary>
    public static class LorvatorExtensions
    {
        private static readonly CultureInfo usEnglish = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// "true"/"1" give true; anything else, null included, gives false.
        /// </summary>
        public static bool BoolValue(this string value)
        {
            bool b;
            if (bool.TryParse(value, out b))
                return b;
            return value != null && value.Trim() == "1";
        }

        /// <summary>
        /// 0 when the text is not a whole number.
        /// </summary>
        public static int IntValue(this string value)
        {
            int i;
            int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i);
            return i;
        }

        /// <summary>
        /// "NEW YORK" and "new york" both give "New York".
        /// </summary>
        public static string CapitalizeWords(this string value)
        {
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(value.ToLowerInvariant());
        }

        /// <summary>
        /// The US short date, M/d/yyyy, whatever the current culture; Helpers.ParseDateTime reads it back.
        /// </summary>
        public static string ToShortDateUSEnglishString(this DateTime date)
        {
            return date.ToString("d", usEnglish);
        }

        /// <summary>
        /// The largest rectangle of the proportions of size that fits in bounds, centred in it.
        /// </summary>
        public static RectangleF GetProportionalBounds(this RectangleF bounds, SizeF size)
        {
            if (size.Width <= 0 || size.Height <= 0)
                return bounds;
            float scale = Math.Min(bounds.Width / size.Width, bounds.Height / size.Height);
            float width = size.Width * scale;
            float height = size.Height * scale;
            return new RectangleF(bounds.X + (bounds.Width - width) / 2, bounds.Y + (bounds.Height - height) / 2, width, height);
        }

        /// <summary>
        /// Rounds each edge to the nearest pixel, so adjacent rectangles stay adjacent.
        /// </summary>
        public static Rectangle RoundRectangleToNearest(this RectangleF r)
        {
            return Rectangle.FromLTRB((int)Math.Round(r.Left), (int)Math.Round(r.Top), (int)Math.Round(r.Right), (int)Math.Round(r.Bottom));
        }

        /// <summary>
        /// Only letters, digits and underscores are kept, so a typed field name can serve as a key.
        /// </summary>
        public static string CleanedString(this string value)
        {
            return new string(Array.FindAll(value.ToCharArray(), c => char.IsLetterOrDigit(c) || c == '_'));
        }
    }
}
