/*
 * Builds the library document for table designs: the base class gets the providers, a true flag
 * and an annotation, then the constructor adds a factory-made edit command and a command that runs
 * that edit command type for each selected item.
 */
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;
using Pridania.Miriro.Common.Utils;
using hp = Pridania.Miriro.Common.Model.HelperProperties;

namespace Pridania.Miriro.Common.Model.Library {
    public class LibraryDocumentTableDesigns : LibraryDocument {

        public LibraryDocumentTableDesigns(LibraryProvider[] providers) : base(providers, true, new Annotation(hp.cas(-948984651))) {
            this.Commands.Add((CommandBase)PridaniaFactory.CreateByType<ICommandEditTableDesign>());
            this.Commands.Add(new CommandRunForSelectedItems<LibraryItem, ICommandEditTableDesign>(hp.cas(-948984704), PridaniaUiImageUtlConstants.ModifyDesign, this));
            this.HelpLink = hp.cas(-948984683);
        }
    }
}
