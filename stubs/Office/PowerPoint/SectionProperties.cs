// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SectionProperties
    {
        private readonly Presentation _presentation;
        private readonly List<KeyValuePair<string, Slide>> _sections = new List<KeyValuePair<string, Slide>>();

        internal SectionProperties(Presentation presentation)
        {
            _presentation = presentation;
        }

        public int Count => _sections.Count;

        public int FirstSlide(int sectionIndex)
        {
            Slide slide = _sections[sectionIndex - 1].Value;
            return slide == null || slide.IsDeleted ? -1 : slide.SlideIndex;
        }

        // A section runs from its first slide up to the next section that still has a first slide.
        public int SlidesCount(int sectionIndex)
        {
            int first = FirstSlide(sectionIndex);
            if (first < 1)
            {
                return 0;
            }
            int next = Enumerable.Range(sectionIndex + 1, _sections.Count - sectionIndex).Select(FirstSlide).FirstOrDefault(a => a > 0);
            return (next > 0 ? next : _presentation.Slides.Count + 1) - first;
        }

        public void Delete(int sectionIndex, bool deleteSlides)
        {
            if (deleteSlides)
            {
                int first = FirstSlide(sectionIndex);
                int count = SlidesCount(sectionIndex);
                for (int i = first + count - 1; i >= first && first > 0; i--)
                {
                    _presentation.Slides[i].Delete();
                }
            }
            _sections.RemoveAt(sectionIndex - 1);
        }
    }
}
