// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentation
    {
        internal Presentation(Application application, string name)
        {
            Application = application;
            Name = name;
            FullName = name;
            Path = string.Empty;
            Slides = new Slides(this);
            Designs = new Designs(this);
            Designs.Add("Office Theme");
            Windows = new DocumentWindows();
            SectionProperties = new SectionProperties(this);
        }

        public Application Application { get; }

        public object Parent => Application;

        public string Name { get; internal set; }

        public string FullName { get; internal set; }

        public string Path { get; internal set; }

        public MsoTriState ReadOnly { get; internal set; } = MsoTriState.msoFalse;

        public MsoTriState Saved { get; set; } = MsoTriState.msoFalse;

        public Slides Slides { get; }

        public Designs Designs { get; }

        public Master SlideMaster => Designs[1].SlideMaster;

        public SectionProperties SectionProperties { get; }

        public PageSetup PageSetup { get; } = new PageSetup();

        public Tags Tags { get; } = new Tags();

        public DocumentWindows Windows { get; }

        public DocumentWindow NewWindow()
        {
            var window = new DocumentWindow(this);
            Windows.Add(window);
            Application.Windows.Add(window);
            return window;
        }

        public void Save()
        {
            SaveAs(FullName);
        }

        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            // The file on disk only marks that the presentation exists; its content lives in memory.
            SaveCopyAs(FileName, FileFormat, EmbedTrueTypeFonts);
            string fullName = System.IO.Path.GetFullPath(WithExtension(FileName, FileFormat));
            FullName = fullName;
            Name = System.IO.Path.GetFileName(fullName);
            Path = System.IO.Path.GetDirectoryName(fullName);
            Saved = MsoTriState.msoTrue;
        }

        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            string fullName = System.IO.Path.GetFullPath(WithExtension(FileName, FileFormat));
            Presentations.Store(fullName, this);
            // PowerPoint writes the whole presentation and replaces any existing file, but this
            // stub writes a zero-byte file only when none exists and leaves an existing file
            // untouched.
            if (!File.Exists(fullName))
            {
                File.WriteAllBytes(fullName, new byte[0]);
            }
        }

        public void Close()
        {
            if (Application.OnPresentationBeforeClose(this))
            {
                return;
            }
            foreach (DocumentWindow window in Windows)
            {
                Application.WindowClosed(window);
            }
            Application.Presentations.Remove(this);
            Application.OnPresentationCloseFinal(this);
        }

        // PowerPoint adds the format's extension to a name that has none (an extension has no spaces).
        private static string WithExtension(string fileName, PpSaveAsFileType fileFormat)
        {
            string extension = System.IO.Path.GetExtension(fileName);
            if (extension.Length > 0 && !extension.Contains(" "))
            {
                return fileName;
            }
            // Every format other than PDF gets .pptx here, while PowerPoint adds each format's own
            // extension, such as .ppt for ppSaveAsPresentation.
            return fileName + (fileFormat == PpSaveAsFileType.ppSaveAsPDF ? ".pdf" : ".pptx");
        }

        internal void CopyContentTo(Presentation target)
        {
            target.PageSetup.SlideWidth = PageSetup.SlideWidth;
            target.PageSetup.SlideHeight = PageSetup.SlideHeight;
            foreach (Slide slide in Slides)
            {
                target.Slides.InsertCopy(slide, target.Slides.Count + 1);
            }
            Tags.CopyTo(target.Tags);
        }
    }
}
