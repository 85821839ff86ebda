// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Design
    {
        private readonly Presentation _presentation;

        internal Design(Presentation presentation, string name)
        {
            _presentation = presentation;
            Name = name;
            SlideMaster = new Master(presentation, this);
        }

        public Application Application => _presentation.Application;

        public object Parent => _presentation;

        public string Name { get; set; }

        public int Index => _presentation.Designs.IndexOf(this);

        public Master SlideMaster { get; }

        public void Delete()
        {
            _presentation.Designs.Remove(this);
        }
    }
}
