/*
 * Command that passes its stored link string to Process.Start, which lets the operating system
 * open it with whatever application is registered for it. The shorter constructor uses
 * Annotation.Empty, and both constructors pass an empty image to the base.
 */
using System.Diagnostics;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Commands
{
    public class CommandOpenLink : CommandBase
    {
        private readonly string _link;

        public CommandOpenLink(string link, Annotation annotation)
            :base(annotation,string.Empty)
        {
            _link = link;
        }
        public CommandOpenLink(string link)
            :this(link,Annotation.Empty)
        {}

        public string Link => _link;

        protected override void ExecuteCore(object value)
        {
            //Launch any application / file registered in the OS 
            Process.Start(new ProcessStartInfo(Link));
        }
    }


}
