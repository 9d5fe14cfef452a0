/*
 * Code-behind for a WPF window whose constructor builds its content from the XAML markup.
 */
using System.Windows;

namespace BirdHouse
{
    public partial class BigMessage : Window
    {
        public BigMessage()
        {
            InitializeComponent();
        }
    }
}
