/*
 * Code-behind for a WPF user control that only loads its layout from XAML.
 */
using System.Windows.Controls;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// SearchControls.xaml 的交互逻辑
    /// </summary>
    public partial class SearchControls : UserControl
    {
        public SearchControls()
        {
            InitializeComponent();
        }
    }
}
