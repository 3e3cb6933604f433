/*
 * A content page whose layout comes from its XAML, which InitializeComponent loads in the
 * constructor.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Renbevel.Mobile
{
    [DesignTimeVisible(true)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
