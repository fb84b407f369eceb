/*
 * Builds text presets for the palette saved under "TextObjectPalette", and derives extra items
 * from a slide style. CreateDefaultObjectPalette makes twelve items: for each of three colour sets
 * (the item's default, blue, yellow), a default-font entry followed by Arial 36 bold, 48 and 72.
 * AddStyleItems replaces the style list with one 72-point entry each for heading, body and answer
 * choices, then removes duplicates with TextPaletteItem.Equals. ScreenObjects should already hold
 * the saved presets when AddStyleItems runs, because the second duplicate pass compares against
 * them.
 */
using System;
using Interact.Design.ScreenObjects;
using System.Drawing;
using Interact.Design.Styles;

namespace Interact.Design
{
    /// <summary>
    /// Text style presets: default, 36 bold, 48 and 72 point Arial, in three colour sets.
    /// </summary>
    public class ObjectPaletteText : ObjectPalette
    {
        public ObjectPaletteText()
            : base("TextObjectPalette")
        {
        }
        protected override void CreateDefaultObjectPalette()
        {
            // The list is cleared first, so a repeated call rebuilds the twelve items instead of
            // appending another twelve.
            this.ScreenObjects.Clear();
            // The first entry of each set keeps TextPaletteItem's own default font.
            TextPaletteItem tpi = new TextPaletteItem();
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());
            // Only Font changes between clones, so each set keeps one colour across its four
            // entries.
            tpi.Font = new Font("Arial", 36, FontStyle.Bold);
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());
            tpi.Font = new Font("Arial", 48);
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());
            tpi.Font = new Font("Arial", 72);
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());

            // A fresh item starts each set, so the 72-point font from the previous set does not
            // carry into the blue set's first entry.
            tpi = new TextPaletteItem();
            tpi.Color = Color.Blue;
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());
            tpi.Font = new Font("Arial", 36, FontStyle.Bold);
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());
            tpi.Font = new Font("Arial", 48);
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());
            tpi.Font = new Font("Arial", 72);
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());

            tpi = new TextPaletteItem();
            tpi.Color = Color.Yellow;
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());
            tpi.Font = new Font("Arial", 36, FontStyle.Bold);
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());
            tpi.Font = new Font("Arial", 48);
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());
            tpi.Font = new Font("Arial", 72);
            this.ScreenObjects.Add((ScreenObject)tpi.Clone());
        }

        public override ScreenObject CreateNewObject()
        {
            // Same settings as preset 0.
            TextPaletteItem tpi = new TextPaletteItem();
            return tpi;
        }

        /// <summary>
        /// Adds the items from style to the object palette.  
        /// </summary>
        /// <param name="style"></param>
        public override void AddStyleItems(SlideStyle style)
        {
            // The base call clears StyleScreenObjects, so it has to run before the three entries
            // are added.
            base.AddStyleItems(style);
            // Family and style are reset to Arial Regular before each entry, unlike colour. Size
            // stays 72 for all three. For example, if only Heading applies colour red, the body
            // and answer entries are also red.
            string family = "Arial";
            int size = 72;
            FontStyle fstyle = FontStyle.Regular;
            // One item is reused for all three entries. Colour is not reset between them, so an
            // entry whose style doesn't apply a colour keeps the colour of the entry before it.
            TextPaletteItem pi = new TextPaletteItem();
            if (style.Heading.ApplyColor)
                pi.Color = style.Heading.Color;
            if (style.Heading.ApplyFamily)
                family = style.Heading.FontFamily;
            if (style.Heading.ApplyStyle)
                fstyle = style.Heading.FontStyle;
            pi.Font = new Font(family, size, fstyle);
            this.StyleScreenObjects.Add((ScreenObject)pi.Clone());

            // Resets family and style for the body entry, so the heading's font does not leak into
            // it.
            family = "Arial";
            size = 72;
            fstyle = FontStyle.Regular;
            if (style.Body.ApplyColor)
                pi.Color = style.Body.Color;
            if (style.Body.ApplyFamily)
                family = style.Body.FontFamily;
            if (style.Body.ApplyStyle)
                fstyle = style.Body.FontStyle;
            pi.Font = new Font(family, size, fstyle);
            this.StyleScreenObjects.Add((ScreenObject)pi.Clone());

            // Same reset for the answer-choices entry.
            family = "Arial";
            size = 72;
            fstyle = FontStyle.Regular;
            if (style.AnswerChoices.ApplyColor)
                pi.Color = style.AnswerChoices.Color;
            if (style.AnswerChoices.ApplyFamily)
                family = style.AnswerChoices.FontFamily;
            if (style.AnswerChoices.ApplyStyle)
                fstyle = style.AnswerChoices.FontStyle;
            pi.Font = new Font(family, size, fstyle);
            this.StyleScreenObjects.Add((ScreenObject)pi.Clone());

            // Each entry is cloned before the next one changes it, so the list holds three
            // separate snapshots that can be compared.
            RemoveDuplicatesStyleScreenObjects();
        }

        /// <summary>
        /// Both passes walk backward, so RemoveAt(i) only shifts entries that have already been
        /// checked. In pass one, of two equal entries, the later one is removed first. The earlier
        /// one then has no twin and is kept. For example, with A, B, A' where A equals A': i=2
        /// removes A'; i=1 keeps B; i=0 keeps A, giving A, B. If all three are equal, only index 0
        /// survives.
        /// </summary>
        private void RemoveDuplicatesStyleScreenObjects()
        {
            // Remove duplicates within StyleScreenObjects
            for (int i = StyleScreenObjects.Count - 1; i >= 0; i--)
            {
                TextPaletteItem tpi = (TextPaletteItem)StyleScreenObjects[i];
                bool remove = false;
                for (int j = 0; j < StyleScreenObjects.Count; j++)
                {
                    if (j != i)
                    {
                        TextPaletteItem tpi2 = (TextPaletteItem)StyleScreenObjects[j];
                        if (tpi2.Equals(tpi))
                        {
                            remove = true;
                        }
                    }
                }
                if (remove)
                {
                    StyleScreenObjects.RemoveAt(i);
                }

            }

            // Remove duplicates between StyleScreenObjects and item palette
            for (int i = StyleScreenObjects.Count - 1; i >= 0; i--)
            {
                TextPaletteItem tpi = (TextPaletteItem)StyleScreenObjects[i];
                bool remove = false;
                // Each ScreenObjects entry is cast to TextPaletteItem. Any other type in that list
                // throws InvalidCastException.
                foreach (TextPaletteItem tpi2 in ScreenObjects)
                {
                    if (tpi2.Equals(tpi))
                    {
                        remove = true;
                    }
                }

                // A style entry equal to any saved preset is dropped, so it is not listed a second
                // time among the style items.
                if (remove)
                {
                    StyleScreenObjects.RemoveAt(i);
                }
            }
        }
    }
}
