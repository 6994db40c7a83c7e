using System.Windows.Controls;

namespace Uninstall.View.QuestionItem
{
    public partial class QuestionItem5View : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML markup; without it nothing is shown.
        /// </summary>
        public QuestionItem5View()
        {
            InitializeComponent();
        }
    }
}
