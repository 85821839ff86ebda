using System.Windows;
using System.Windows.Controls;
using Pridania.Miriro.Common.Forms.Util;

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
