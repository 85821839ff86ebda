/*
 * Owns a PowerPoint presentation opened or created without a window, and closes it on Dispose so
 * it can be used in a using block. The private constructor means instances come only from Open or
 * Create.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;

namespace Pridania.Miriro.Common.Infrastructure
{
    public class PresentationWrapper : IDisposable
    {
        private Presentation _presentation;

        private PresentationWrapper(Presentation presentation)
        {
            _Init(presentation);
        }

        public Presentation Presentation
        {
            get { return _presentation; }
        }

        private void _Init(Presentation presentation)
        {
            _presentation = presentation;
        }

        public static PresentationWrapper Open(string path)
        {
            // Arguments are ReadOnly, Untitled and WithWindow, all false: the file opens writable,
            // keeps its name and shows no window.
            return new PresentationWrapper(PridaniaFactory.TryGetInstance<Application>().Presentations.Open(path, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse));
        }

        public static PresentationWrapper Create()
        {
            // A new presentation has no slides, so one blank slide is added.
            var presentation = PridaniaFactory.TryGetInstance<Application>().Presentations.Add(MsoTriState.msoFalse);
            presentation.Slides.Add(PpSlideLayout.ppLayoutBlank);
            return new PresentationWrapper(presentation);
        }

        public void Dispose()
        {
            if (Presentation != null)
            {
                Presentation.Close();
                // Clearing the reference makes a second Dispose do nothing.
                _Init(null);
            }
        }
    }
}
