/*
 * Code-behind for a title bar user control whose constructor only loads the content defined in its
 * markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pridania.Miriro.Common.Forms.Controls.PridaniaTitleBar
{
    /// <summary>
    /// Interaction logic for PridaniaTitleBar.xaml
    /// </summary>
    public partial class PridaniaTitleBar : UserControl
    {
        public PridaniaTitleBar()
        {
            InitializeComponent();
        }
    }
}
