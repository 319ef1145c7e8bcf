/*
 * Code-behind for a XAML user control; its only logic is loading the markup.
 */
using System.Windows.Controls;
using Privovex.Utilities;

namespace Privovex.Video.Views
{
    /// <summary>
    /// MoveHandlerControl.xaml 的交互逻辑
    /// </summary>
    public partial class MoveHandlerControl : UserControl
    {
        public MoveHandlerControl()
        {
            // Builds the elements declared in the XAML; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
