/*
 * Builds the colour palettes for one colour command type and tracks which of their commands is
 * shown as selected. The full constructor turns each colour into a command of the given type
 * through PridaniaFactory. It groups these into a default palette, a theme palette, a shades
 * palette and one custom palette per extra colour list, then orders the palettes with the caller's
 * comparer. ResetIsChecked and UpdateIsChecked walk every command of every palette to clear the
 * selection or to mark the commands whose colour matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Colors.Commands;
using Pridania.Miriro.Common.Model.Data;
using Microsoft.Office.Core;
using PP = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Colors
{
    public class Palettes : ModelBase
    {
        private const string IconFolder = "Images/Colors/";

        public Palettes(Type type)
        {
            // The icon path is the folder, then the type name with
            // CommandColorBase.CommandTypeAppendix passed through StripBegin, then
            // CommandColorBase.ImageTypeAppendix.
            Icon = IconFolder + type.Name.StripBegin(CommandColorBase.CommandTypeAppendix) + CommandColorBase.ImageTypeAppendix;
            // Starting with an empty collection means AllColors is not null after this constructor
            // alone; the full constructor replaces it.
            AllColors = new System.Collections.ObjectModel.ObservableCollection<Palette>();
        }

        public Palettes(Type type, IEnumerable<Color> themeColors, IEnumerable<Color> shadedColors, IEnumerable<IEnumerable<Color>> additionalColors, IComparer<Palette> comparer)
            : this(type)
        {
            // Each inner colour sequence becomes its own Custom palette. Select is lazy, so the
            // commands are created only when the collection constructor below enumerates the
            // query.
            var additionalPalettes = additionalColors.Select(color => this.PaletteByType(type, color, PaletteType.Custom));
            // The array order is only the input order; OrderBy with the comparer sets the final
            // order. Because OrderBy is stable, palettes the comparer ranks equal keep the order
            // default, theme, shades, then custom.
            AllColors = new System.Collections.ObjectModel.ObservableCollection<Palette>(new Palette[]
            {
                this.PaletteDefaultByType(type),
                this.PaletteByType(type, themeColors, PaletteType.Theme),
                this.PaletteByType(type, shadedColors, PaletteType.Shades)
            }.Concat(additionalPalettes)
            .OrderBy(p => p, comparer));
        }

        #region Reset
        /// <summary>
        /// Sends false to every command in every palette.
        /// </summary>
        public virtual void ResetIsChecked()
        {
            foreach (var color in AllColors.SelectMany(p => p.Commands))
            {
                color.NotifySelectedColorChanged(false);
            }
        } 
        #endregion
        
        #region Status Update      
        /// <summary>
        /// Only matching commands get true and no command is set back to false here. To leave a
        /// single selection, call ResetIsChecked first.
        /// </summary>
        public virtual void UpdateIsChecked(ColorFormat color)
        {
            foreach (var command in AllColors
                .SelectMany(p => p.Commands)
                .Where(c => c.Color.Compare(color)))
            {
                command.NotifySelectedColorChanged(true);
            }
        }

        /// <summary>
        /// Same matching as the overload above, for a PowerPoint interop ColorFormat.
        /// </summary>
        public virtual void UpdateIsChecked(PP.ColorFormat color)
        {
            foreach (var command in AllColors
                .SelectMany(p => p.Commands)
                .Where(c => c.Color.Compare(color)))
            {
                command.NotifySelectedColorChanged(true);
            }
        } 
        #endregion

        #region Modifiers
      
        /// <summary>
        /// The default palette holds one command created from the type without a colour and is
        /// marked trackable.
        /// </summary>
        private Palette PaletteDefaultByType(Type type)
        {
            return new Palette(new[] { (CommandColorBase)PridaniaFactory.CreateByType(type) },
                PaletteType.Default, true);
        }

        /// <summary>
        /// trackable defaults to true, and no call in this class passes it.
        /// </summary>
        private Palette PaletteByType(Type type, IEnumerable<Color> colors, PaletteType paletteType, bool trackable = true)
        {
            return new Palette(colors.Select(color => (CommandColorBase)PridaniaFactory.CreateByType(type, color)), paletteType, trackable);
        }
        #endregion Modifiers


        #region Properties

        public string Icon { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<Palette> AllColors { get; set; }
        #endregion
    }
}
