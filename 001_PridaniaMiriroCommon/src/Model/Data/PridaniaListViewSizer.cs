/*
 * Computes the width and height of list items from the slider value, which acts as the number of
 * items per row. It subscribes to the shared slider setting and recomputes both values whenever
 * the setting changes. Width is the total width minus a fixed 20 and two margins per item, divided
 * by the slider value. Height is then 9/16 of the width. For example, width 1000, margin 15 and
 * slider 4 give floor((1000-20-120)/4) = 215 wide and floor(215*0.5625) = 120 high.
 */
using System;
using System.ComponentModel;
using Pridania.Miriro.Common.Configuration;

namespace Pridania.Miriro.Common.Model.Data
{
    public class PridaniaListViewSizer : ModelBase, IDisposable
    {
        #region Fields

        private readonly int _widthTotal;
        private readonly int _marginItem;
        private readonly int _defaultSize = 20;
        private readonly double _ratio;

        private readonly NotifiableObject<int> _itemWidth;
        private readonly NotifiableObject<int> _itemHeight;
        private readonly NotifiableObject<int> _sliderValue;

        #endregion Fields

        public PridaniaListViewSizer(int width, int margin = 15, int defaultSize = 3)
        {
            _widthTotal = width;
            _marginItem = margin;
            _ratio = 9d / 16;
            _sliderValue = PridaniaFactory.GetInstance<Configuration.Settings>().LibrarySliderZoom;
            _itemWidth = new NotifiableObject<int>();
            _itemHeight = new NotifiableObject<int>();
            _sliderValue.PropertyChanged += OnRefreshSizes;
            // Runs the calculation once so ItemWidth and ItemHeight hold values before the slider
            // first changes.
            OnRefreshSizes(this, null);
        }

        public NotifiableObject<int> SliderValue => _sliderValue;
        public NotifiableObject<int> ItemWidth => _itemWidth;
        public NotifiableObject<int> ItemHeight => _itemHeight;

        public void Dispose()
        {
            // The settings object holds this sizer through the event handler. Unsubscribing stops
            // later slider changes from recomputing sizes for a discarded sizer.
            SliderValue.PropertyChanged -= OnRefreshSizes;
        }

        private void OnRefreshSizes(object sender, PropertyChangedEventArgs e)
        {
            ItemWidth.Value = (int)Math.Floor(((_widthTotal - _defaultSize - _marginItem * SliderValue.Value * 2) / (double)SliderValue.Value));
            ItemHeight.Value = (int)Math.Floor(ItemWidth.Value * _ratio);
        }
    }
}
