/*
 * Shows a System.Drawing image in a modal WPF window, either maximized or centered on its owner.
 * The four static overloads differ only in whether an owner window is set and whether the window
 * opens maximized.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using Pridania.Miriro.Common.Extensions;
using Image = System.Drawing.Image;

namespace Pridania.Miriro.Common.Forms
{
	/// <summary>
	/// Interaction logic for PridaniaImageForm.xaml
	/// </summary>
	public partial class PridaniaImageForm : Window
	{
		#region Ctor

		public PridaniaImageForm(Image image, bool maximized)
		{
			this.InitializeComponent();

			// The image is converted to a WPF image source by an extension method.
			this._image.Source = image.ToBitmapImage();
			if (maximized)
			{
				this.WindowState = WindowState.Maximized;
			}
			else
            {
				// CenterOwner needs an Owner; the overloads without an owner window leave none
				// set.
				this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
        }
        #endregion

        #region Exec

        public static void ShowFormModal(Image image)
		{
			var form = new PridaniaImageForm(image, false);

			form.ShowDialog();
		}

		public static void ShowFormModal(Window owner, Image image)
		{
			new PridaniaImageForm(image, false) { Owner = owner }.ShowDialog();
		}

		public static void ShowFormMaximizedModal(Window owner, Image image)
		{
			new PridaniaImageForm(image, true) { Owner = owner }.ShowDialog();
		}

		public static void ShowFormMaximizedModal(Image image)
		{
			var form = new PridaniaImageForm(image, true);

			form.ShowDialog();
		}
		#endregion

		#region EventHandler

		private void OnCancel(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}
