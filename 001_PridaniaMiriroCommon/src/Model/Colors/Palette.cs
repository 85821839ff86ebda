/*
 * Plain data holder for one palette: the colour commands it shows, its PaletteType used for
 * sorting, and a visibility flag wrapped in NotifiableObject so it can be observed. The
 * parameterless constructor leaves all three null, so they must be assigned before use.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Colors.Commands;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Colors
{
    public class Palette : ModelBase
    {
        private ObservableCollection<CommandColorBase> _commands;
        private PaletteType _type;
        private NotifiableObject<bool> _isVisible;

        public Palette()
        {
        }

        public Palette(IEnumerable<CommandColorBase> commands, PaletteType type, bool isVisible)
        {
            // The commands are copied into a new ObservableCollection, so later changes to the
            // passed sequence do not reach the palette.
            this.Commands = new ObservableCollection<CommandColorBase>(commands);
            this.PaletteType = type;
            this.IsVisible = new NotifiableObject<bool>(isVisible);
        }

        public ObservableCollection<CommandColorBase> Commands
        {
            get
            {
                return _commands;
            }
            set
            {
                _commands = value;
            }
        }

        public PaletteType PaletteType
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public NotifiableObject<bool> IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
            }
        }
    }
}
