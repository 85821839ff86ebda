/*
 * Collects PowerPoint tags as name/value pairs into a list, once, when the object is constructed.
 * The source depends on what is selected in the active window. If shapes or text are selected, it
 * reads each selected shape's tags and adds an "Id" entry for that shape. If slides are selected,
 * it reads the first selected slide's tags. If nothing is selected, it reads the active
 * presentation's tags. The list stays empty when no presentation is open.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Ppt.Components.Analytics.Service
{
    /// <summary>
    /// Holds one name/value pair; both values are fixed by the constructor because the setters are
    /// private.
    /// </summary>
    public class ShapeTag
    {
        private string _name;
        private string _value;

        public ShapeTag(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get => _name; private set => _name = value; }
        public string Value { get => _value; private set => _value = value; }
    }

    public class ShapeTagProvider : List<ShapeTag>
    {
        public ShapeTagProvider()
        {
            try {
                var app = PridaniaFactory.GetInstance<Application>();
                if (app.Presentations.Count > 0)
                {
                    var window = app.ActiveWindow(false);
                    if (window != null && window.Selection.IsShapesOrTextSelection())
                    {
                        // Each shape's own tags come first, followed by its "Id" entry, so two
                        // selected shapes with two tags each give six entries.
                        foreach (Shape item in window.Selection.ShapeRange)
                        {
                            Tags tags = GetTags(item);
                            // Office Tags collections are 1-based, so the loop runs from 1 to
                            // Count inclusive.
                            for (int i = 1; i <= tags.Count; i++)
                            {
                                string name = tags.Name(i);
                                string value = tags.Value(i);
                                Add(new ShapeTag(name, value));
                            }
                            Add(new ShapeTag("Id", item.Id.ToString()));
                        }
                        // Returning here keeps the slide and presentation branches from adding
                        // tags to a shape result.
                        return;
                    }
                    {
                        if (window != null && window.Selection.Type == PpSelectionType.ppSelectionSlides)
                        {
                            // Only the first slide of the selected range is read, even when
                            // several slides are selected.
                            Slide slide = window.Selection.SlideRange[1];
                            var tags = GetTags(slide);
                            if (tags != null)
                            {
                                for (int i = 1; i <= tags.Count; i++)
                                {
                                    string name = tags.Name(i);
                                    string value = tags.Value(i);
                                    Add(new ShapeTag(name, value));
                                }
                            }
                        }
                        else if (window != null && window.Selection.Type == PpSelectionType.ppSelectionNone)
                        {
                            Presentation presentation = app.ActivePresentation;
                            var tags = GetTags(presentation);
                            if (tags != null)
                            {
                                for (int i = 1; i <= tags.Count; i++)
                                {
                                    string name = tags.Name(i);
                                    string value = tags.Value(i);
                                    Add(new ShapeTag(name, value));
                                }
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                // Entries added before the failure stay in the list, and the "Error" entry
                // carrying the message is appended after them.
                PridaniaFactory.GetInstance<Common.Logging.ILogger>().LogWarning(ex);
                Add(new ShapeTag("Error", ex.Message));
            }
        }

        private Tags GetTags(Shape shape) { return Execute.Call(() => shape.Tags); }
        private Tags GetTags(Slide slide) { return Execute.Call(() => slide.Tags); }
        private Tags GetTags(Presentation presentation) { return Execute.Call(() => presentation.Tags); }
    }
}
