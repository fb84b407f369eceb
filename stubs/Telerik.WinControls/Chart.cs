// Stands in for Telerik UI for WinForms (not served by any registry): the chart view and the carousel,
// written from the project's callers only. The chart view is a renderer: it keeps its series, area,
// grid and palette and paints only its background (fill colours and image); it draws no series.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>The fill and stroke colours of one palette entry.</summary>
    public struct PaletteEntry
    {
        public PaletteEntry(Color fill, Color stroke) { Fill = fill; Stroke = stroke; }
        public Color Fill { get; set; }
        public Color Stroke { get; set; }
    }

    public class PaletteEntryCollection : Collection<PaletteEntry>
    {
    }

    /// <summary>The colours the series and points of a chart are drawn with.</summary>
    public class ChartPalette
    {
        public PaletteEntryCollection GlobalEntries { get; } = new PaletteEntryCollection();
        public string Name { get; set; }
    }

    public class CategoricalDataPoint
    {
        public CategoricalDataPoint() { }
        public CategoricalDataPoint(double value, object category) { Value = value; Category = category; }
        public double Value { get; set; }
        public object Category { get; set; }
    }

    public class ChartSeries : RadElement
    {
    }

    public class BarSeries : ChartSeries
    {
        public Collection<CategoricalDataPoint> DataPoints { get; } = new Collection<CategoricalDataPoint>();
    }

    public class ChartSeriesCollection : Collection<ChartSeries>
    {
    }

    /// <summary>The view of an area; it holds the palette.</summary>
    public class ChartView
    {
        public ChartPalette Palette { get; set; }
    }

    public class ChartArea
    {
        public ChartView View { get; } = new ChartView();
    }

    public class CartesianGrid : RadElement
    {
        public bool DrawHorizontalFills { get; set; }
        public bool DrawVerticalFills { get; set; }
        public bool DrawHorizontalStripes { get; set; } = true;
        public bool DrawVerticalStripes { get; set; }
        public Color BackColor2 { get; set; }
        public Color AlternatingBackColor { get; set; }
        public Color AlternatingBackColor2 { get; set; }
    }

    public class CartesianArea : ChartArea
    {
        public bool ShowGrid { get; set; }
        public CartesianGrid Grid { get; } = new CartesianGrid();
        public T GetGrid<T>() where T : CartesianGrid { return Grid as T; }
    }

    /// <summary>The chart's main element: its background.</summary>
    public class RadChartElement : RadElement
    {
        public bool DrawFill { get; set; }
        public Color BackColor2 { get; set; }
        public Image BackgroundImage { get; set; }
    }

    /// <summary>A chart: series on a cartesian area.</summary>
    public class RadChartView : Control, ISupportInitialize
    {
        private readonly CartesianArea area = new CartesianArea();

        public RadChartElement ChartElement { get; } = new RadChartElement();
        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();
        public ChartArea Area { get { return area; } }
        public string ThemeName { get; set; }

        public T GetArea<T>() where T : ChartArea { return area as T; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartElement.DrawFill && !ChartElement.BackColor.IsEmpty && ClientSize.Width > 0 && ClientSize.Height > 0)
            {
                Color second = ChartElement.BackColor2.IsEmpty ? ChartElement.BackColor : ChartElement.BackColor2;
                using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, ChartElement.BackColor, second, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
            }
            if (ChartElement.BackgroundImage != null)
                e.Graphics.DrawImage(ChartElement.BackgroundImage, ClientRectangle);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A strip of clickable items (image buttons) of which one is selected; shown as a list view of
    /// the items' images.</summary>
    public class RadCarousel : ListView, ISupportInitialize
    {
        private object selectedItem;

        public RadCarousel()
        {
            View = View.LargeIcon;
            MultiSelect = false;
            HideSelection = false;
            LargeImageList = new ImageList { ImageSize = new Size(64, 48) };
            Items = new CarouselItemCollection(this);
        }

        public new RadItemCollection Items { get; private set; }
        public string ThemeName { get; set; }

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                foreach (ListViewItem row in base.Items) row.Selected = row.Tag == value;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedItems.Count > 0) selectedItem = SelectedItems[0].Tag;
            base.OnSelectedIndexChanged(e);
        }

        private class CarouselItemCollection : RadItemCollection
        {
            private readonly RadCarousel owner;
            public CarouselItemCollection(RadCarousel owner) { this.owner = owner; }

            protected override void InsertItem(int index, RadItem item)
            {
                base.InsertItem(index, item);
                RadButtonElement button = item as RadButtonElement;
                if (button != null && button.Image != null) owner.LargeImageList.Images.Add(button.Image);
                owner.InsertRow(index, item, button != null && button.Image != null ? owner.LargeImageList.Images.Count - 1 : -1);
            }
        }

        private void InsertRow(int index, RadItem item, int imageIndex)
        {
            base.Items.Insert(index, new ListViewItem(item.Text ?? string.Empty, imageIndex) { Tag = item });
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
