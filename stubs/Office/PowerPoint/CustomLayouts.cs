// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayouts : IEnumerable
    {
        private readonly Presentation _presentation;
        private readonly Master _master;
        private readonly List<CustomLayout> _items = new List<CustomLayout>();

        // A new master has the basic layouts of a blank Office presentation.
        internal CustomLayouts(Presentation presentation, Master master)
        {
            // Only four layouts are made here, where a blank Office presentation's master has
            // eleven.
            _presentation = presentation;
            _master = master;
            float w = presentation.PageSetup.SlideWidth;
            float h = presentation.PageSetup.SlideHeight;

            CustomLayout title = Create("Title Slide", PpSlideLayout.ppLayoutTitle);
            title.Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderCenterTitle, "Title 1", w * 0.125f, h * 0.164f, w * 0.75f, h * 0.348f);
            title.Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderSubtitle, "Subtitle 2", w * 0.125f, h * 0.525f, w * 0.75f, h * 0.241f);

            CustomLayout content = Create("Title and Content", PpSlideLayout.ppLayoutText);
            content.Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderTitle, "Title 1", w * 0.069f, h * 0.053f, w * 0.862f, h * 0.194f);
            content.Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderObject, "Content Placeholder 2", w * 0.069f, h * 0.266f, w * 0.862f, h * 0.635f);

            CustomLayout titleOnly = Create("Title Only", PpSlideLayout.ppLayoutTitleOnly);
            titleOnly.Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderTitle, "Title 1", w * 0.069f, h * 0.053f, w * 0.862f, h * 0.194f);

            Create("Blank", PpSlideLayout.ppLayoutBlank);
        }

        public object Parent => _master;

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public CustomLayout this[int Index] => Item(Index);

        public CustomLayout Item(object Index)
        {
            // An index out of range throws ArgumentOutOfRangeException here, where PowerPoint
            // raises a COM error.
            return _items[Convert.ToInt32(Index) - 1];
        }

        public CustomLayout Add(int Index)
        {
            var layout = new CustomLayout(_presentation, _master, "Custom Layout", PpSlideLayout.ppLayoutCustom);
            _items.Insert(Math.Min(Math.Max(Index, 1), _items.Count + 1) - 1, layout);
            return layout;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal int IndexOf(CustomLayout layout)
        {
            return _items.IndexOf(layout) + 1;
        }

        internal void Remove(CustomLayout layout)
        {
            _items.Remove(layout);
        }

        internal CustomLayout ForLayout(PpSlideLayout layout)
        {
            return _items.FirstOrDefault(a => a.SlideLayout == layout)
                ?? _items.FirstOrDefault(a => a.SlideLayout == PpSlideLayout.ppLayoutText)
                ?? _items.FirstOrDefault()
                ?? Add(1);
        }

        private CustomLayout Create(string name, PpSlideLayout layout)
        {
            var customLayout = new CustomLayout(_presentation, _master, name, layout);
            _items.Add(customLayout);
            return customLayout;
        }
    }
}
