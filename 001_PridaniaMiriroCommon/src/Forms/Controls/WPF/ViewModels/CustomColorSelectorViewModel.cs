/*
 * Models a color picker made of a palette built from DefaultColors.SelectableColors, at most one
 * selected palette or custom color, and a separate Transparency byte. ColorViewModel exposes a
 * color's four channels as bytes. Changing any channel raises that channel's notification and then
 * rebuilds Underlying from the current channels. The selector keeps the palette and custom
 * selections mutually exclusive: setting either to a non-null value clears the other.
 * SelectedColor is not stored but is computed on each read from Transparency and the chosen
 * color's RGB.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Pridania.Miriro.Common.Forms.Annotations;
using Pridania.Miriro.Common.Forms.Controls.WPF.Resources;

namespace Pridania.Miriro.Common.Forms.Controls.WPF.ViewModels
{
    /// <summary>
    /// Editable wrapper around a color; Underlying is kept in step with A, R, G and B through
    /// OnPropertyChanged.
    /// </summary>
    public class ColorViewModel : INotifyPropertyChanged
    {
        private byte alpha;
        private byte red;
        private byte green;
        private byte blue;
        private bool isSelected;

        /// <summary>
        /// Underlying holds the given color as is until a channel setter rebuilds it.
        /// </summary>
        public ColorViewModel(System.Windows.Media.Color underlying)
        {
            this.Underlying = underlying;
            this.alpha = this.Underlying.A;
            this.red = this.Underlying.R;
            this.green = this.Underlying.G;
            this.blue = this.Underlying.B;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public System.Windows.Media.Color Underlying { get; private set; }

        public byte A
        {
            get
            {
                return this.alpha;
            }
            set
            {
                if (value != this.alpha)
                {
                    this.alpha = value;
                    this.OnPropertyChanged(nameof(this.A));
                }
            }
        }

        public byte R
        {
            get
            {
                return this.red;
            }
            set
            {
                if (value != this.red)
                {
                    this.red = value;
                    this.OnPropertyChanged(nameof(this.R));
                }
            }
        }

        public byte G
        {
            get
            {
                return this.green;
            }
            set
            {
                if (value != this.green)
                {
                    this.green = value;
                    this.OnPropertyChanged(nameof(this.G));
                }
            }
        }

        public byte B
        {
            get
            {
                return this.blue;
            }
            set
            {
                if (value != this.blue)
                {
                    this.blue = value;
                    this.OnPropertyChanged(nameof(this.B));
                }
            }
        }

        /// <summary>
        /// Raises only its own notification; it bypasses OnPropertyChanged, so Underlying is not
        /// rebuilt.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                if (value != this.isSelected)
                {
                    this.isSelected = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.IsSelected)));
                }
            }
        }

        /// <summary>
        /// Raises notifications for all four channels without changing them or rebuilding
        /// Underlying, so listeners re-read the current values.
        /// </summary>
        public void Changed()
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.A)));
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.R)));
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.G)));
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.B)));
        }

        /// <summary>
        /// Raises the named property, then rebuilds Underlying from the four channels and raises
        /// Underlying too, whatever name was passed.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected internal virtual void OnPropertyChanged([CallerMemberName] string name = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            this.Underlying = System.Windows.Media.Color.FromArgb(this.A, this.R, this.G, this.B);
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Underlying)));
        }
    }

    public class CustomColorSelectorViewModel : INotifyPropertyChanged
    {
        private ColorViewModel selectedDefaultColor;
        private ColorViewModel selectedCustomColor;
        /// <summary>
        /// Starts fully opaque at 255 and stays so when the initial color is Transparent.
        /// </summary>
        private byte transparency = byte.MaxValue;

        /// <summary>
        /// A non-transparent color supplies its alpha as Transparency and is matched against the
        /// palette on RGB only. For example, red with alpha 128 selects palette red if present,
        /// with Transparency 128; without a match it becomes the custom color. Transparent selects
        /// palette Black, and First throws if the palette has no Black.
        /// </summary>
        public CustomColorSelectorViewModel(System.Windows.Media.Color selectedColor)
        {
            this.Colors = new ObservableCollection<ColorViewModel>();
            if (selectedColor != System.Windows.Media.Colors.Transparent)
            {
                this.transparency = selectedColor.A;
            }
            // Each palette entry gets its own ColorViewModel, in palette order.
            DefaultColors.SelectableColors.ForEach(t => this.Colors.Add(new ColorViewModel(t)));

            if(selectedColor != System.Windows.Media.Colors.Transparent)
            {
                var selectedDefaultColorFromList = this.Colors.FirstOrDefault(t => 
                    t.Underlying.R == selectedColor.R && 
                    t.Underlying.G == selectedColor.G &&
                    t.Underlying.B == selectedColor.B);
                if (selectedDefaultColorFromList != null)
                {
                    this.SelectedDefaultColor = selectedDefaultColorFromList;
                }
                else
                {
                    this.SelectedCustomColor = new ColorViewModel(selectedColor);
                }
            }
            else
            {
                this.SelectedDefaultColor = this.Colors.First(t => t.Underlying == System.Windows.Media.Colors.Black);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<ColorViewModel> Colors { get; private set; }

        public byte Transparency
        {
            get
            {
                return this.transparency;
            }
            set
            {
                if (value != this.transparency)
                {
                    this.transparency = value;
                    // SelectedColor is derived from Transparency, so it is raised as well.
                    this.OnPropertyChanged(nameof(this.Transparency));
                    this.OnPropertyChanged(nameof(this.SelectedColor));
                }
            }
        }

        /// <summary>
        /// Builds a new ColorViewModel on every read; a custom color wins over a palette color, and
        /// with neither the result is Transparent. For example, Transparency 128 with palette red
        /// (255, 0, 0) gives ARGB (128, 255, 0, 0).
        /// </summary>
        public ColorViewModel SelectedColor
        {
            get
            {
                if (this.selectedCustomColor != null)
                {
                    return new ColorViewModel(System.Windows.Media.Color.FromArgb(this.Transparency, this.selectedCustomColor.R, this.selectedCustomColor.G, this.selectedCustomColor.B));
                }

                if (this.selectedDefaultColor != null)
                {
                    return new ColorViewModel(System.Windows.Media.Color.FromArgb(this.Transparency, this.selectedDefaultColor.R, this.selectedDefaultColor.G, this.selectedDefaultColor.B));
                }

                return new ColorViewModel(System.Windows.Media.Colors.Transparent);
            }
        }

        public ColorViewModel SelectedDefaultColor
        {
            get
            {
                return this.selectedDefaultColor;
            }
            set
            {
                if (value != this.selectedDefaultColor)
                {
                    this.selectedDefaultColor = value;
                    this.OnPropertyChanged(nameof(this.SelectedDefaultColor));
                    // Clearing the custom color goes through its setter, which receives null and
                    // so does not clear this property back; setting null here leaves the custom
                    // color alone.
                    if (this.selectedDefaultColor != null)
                    {
                        this.SelectedCustomColor = null;
                    }
                    this.OnPropertyChanged(nameof(this.SelectedColor));
                    this.SelectedColor?.Changed();
                }
            }
        }

        public ColorViewModel SelectedCustomColor
        {
            get
            {
                return this.selectedCustomColor;
            }
            set
            {
                if (value != this.selectedCustomColor)
                {
                    this.selectedCustomColor = value;
                    this.OnPropertyChanged(nameof(this.SelectedCustomColor));
                    // Mirrors SelectedDefaultColor: a non-null custom color clears the palette
                    // selection, and the nested call cannot loop because it passes null.
                    if (this.selectedCustomColor != null)
                    {
                        this.SelectedDefaultColor = null;
                    }
                    this.OnPropertyChanged(nameof(this.SelectedColor));
                    this.SelectedColor?.Changed();
                }
            }
        }

        /// <summary>
        /// Only raises the event; unlike ColorViewModel's version it derives nothing.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected internal virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
