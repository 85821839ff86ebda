/*
 * Holds the three palette sets for font, outline and fill colours and rebuilds them from the
 * presentation's colour palettes whenever the current design name changes. Palettes are cached by
 * design name in a dictionary that ColorPaletteFactory produces for the whole active presentation;
 * the cache is rebuilt on a miss or emptied by ResetCurrentPalette. ResetIsChecked and
 * UpdateIsChecked route check-state changes to the set for a command type or to the colours of a
 * given shape. The sorting comparer is passed into each new set, so replacing it only takes effect
 * on the next rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Colors.Commands;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Patterns;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Colors
{
    public class PaletteGroup : ModelBase
    {
        private ColorPaletteFactory _colorPaletteFactory;
        private NotifiableObject<string> _currentDesignName;
        private NotifiableObject<Palettes> _fontColors;
        private NotifiableObject<Palettes> _outlineColors;
        private NotifiableObject<Palettes> _fillColors;
        private IComparer<Palette> _paletteSorting;
        /// <summary>
        /// Maps design name to palette; it is filled all at once by ColorPaletteFactory, never
        /// entry by entry.
        /// </summary>
        private Dictionary<string, ColorPalette> _paletteDictionary;

        public PaletteGroup()
        {
            this.ColorPaletteFactory = new ColorPaletteFactory();
            this.CurrentDesignName = new NotifiableObject<string>();
            // Subscribed before any palette exists, so each later change of CurrentDesignName that
            // raises PropertyChanged rebuilds all three sets.
            this.CurrentDesignName.PropertyChanged += (a, b) => UpdateCurrentPalette();
            // The first sets carry only their command type until a design name is assigned.
            this.FontColors = new NotifiableObject<Palettes>(new Palettes(typeof(CommandColorFont)));
            this.OutlineColors = new NotifiableObject<Palettes>(new Palettes(typeof(CommandColorOutline)));
            this.FillColors = new NotifiableObject<Palettes>(new Palettes(typeof(CommandColorFill)));
            this._paletteDictionary = new Dictionary<string, ColorPalette>();
            this.PaletteSortingComparer = Singleton<PaletteSortingComparerDefault>.Instance;
        }

        public virtual ColorPalette CurrentPalette()
        {
            ColorPalette value;
            // On a miss the whole dictionary is replaced from the active presentation; if the
            // design name is still not a key, the indexer throws KeyNotFoundException.
            if (!_paletteDictionary.TryGetValue(CurrentDesignName.Value, out value))
            {
                _paletteDictionary = ColorPaletteFactory.CreateColorPalettes(PridaniaFactory.GetInstance<Application>().ActivePresentation);
                value = _paletteDictionary[CurrentDesignName.Value];
            }
            return value;
        }

        public virtual void ResetIsChecked(Type type)
        {
            if (type == typeof(CommandColorFont))
            {
                this.FontColors.Value.ResetIsChecked();
            }
            else if (type == typeof(CommandColorOutline))
            {
                this.OutlineColors.Value.ResetIsChecked();
            }
            else if (type == typeof(CommandColorFill))
            {
                this.FillColors.Value.ResetIsChecked();
            }
            else
            {
                this.FontColors.Value.ResetIsChecked();
                this.OutlineColors.Value.ResetIsChecked();
                this.FillColors.Value.ResetIsChecked();

            }
        }

        public virtual void UpdateIsChecked(Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            Execute.Call(() =>
                             {
                                 if (shape.HasTextFrame == MsoTriState.msoTrue)
                                 {
                                     this.FontColors.Value.UpdateIsChecked(shape.TextFrame2.TextRange.Font.Fill.ForeColor);
                                 }
                             }, Execute.CatchMode.CatchDoNothing);

            Execute.Call(() => this.OutlineColors.Value.UpdateIsChecked(shape.Line.ForeColor), Execute.CatchMode.CatchDoNothing);
            Execute.Call(() => this.FillColors.Value.UpdateIsChecked(shape.Fill.ForeColor), Execute.CatchMode.CatchDoNothing);
        }

        public virtual void UpdateCurrentSlide()
        {
            // Takes the first design in the presentation's Designs collection, or null when there
            // is none.
            Design currentDesign = PridaniaFactory.GetInstance<Application>().ActivePresentation.Designs.ToEnumerable<Design>().FirstOrDefault();
            CurrentDesignName.Value = currentDesign?.Name;
        }

        public void UpdateCurrentPalette()
        {
            var palette = CurrentPalette();
            // Hyperlink colours are dropped from the scheme and shaded colours; the additional
            // colours are used as they are.
            var themeColors = palette.SchemeColors.Where(a => !a.IsHyperlinkColor());
            var shadedColors = palette.ShadedColors.Where(a => !a.IsHyperlinkColor());
            var additionalColors = palette.AdditionalColors;

            // The same three sequences feed every set; assigning Value replaces the content of the
            // existing NotifiableObject holders, not the holders themselves, so anything observing
            // them keeps its subscription.
            this.FontColors.Value = new Palettes(typeof(CommandColorFont), themeColors, shadedColors, additionalColors, this.PaletteSortingComparer);
            this.OutlineColors.Value = new Palettes(typeof(CommandColorOutline), themeColors, shadedColors, additionalColors, this.PaletteSortingComparer);
            this.FillColors.Value = new Palettes(typeof(CommandColorFill), themeColors, shadedColors, additionalColors, this.PaletteSortingComparer);
        }

        public virtual void ResetCurrentPalette()
        {
            // Emptying the cache forces CurrentPalette to rebuild it from the active presentation.
            this._paletteDictionary.Clear();
            UpdateCurrentPalette();
        }

        public ColorPaletteFactory ColorPaletteFactory
        {
            get
            {
                return _colorPaletteFactory;
            }
            private set
            {
                _colorPaletteFactory = value;
            }
        }

        public NotifiableObject<string> CurrentDesignName
        {
            get
            {
                return _currentDesignName;
            }
            set
            {
                _currentDesignName = value;
            }
        }

        public NotifiableObject<Palettes> FontColors
        {
            get
            {
                return _fontColors;
            }
            set
            {
                _fontColors = value;
            }
        }

        public NotifiableObject<Palettes> OutlineColors
        {
            get
            {
                return _outlineColors;
            }
            set
            {
                _outlineColors = value;
            }
        }

        public NotifiableObject<Palettes> FillColors
        {
            get
            {
                return _fillColors;
            }
            set
            {
                _fillColors = value;
            }
        }

        public IComparer<Palette> PaletteSortingComparer
        {
            get
            {
                return _paletteSorting;
            }
            set
            {
                _paletteSorting = value;
            }
        }
    }

}
