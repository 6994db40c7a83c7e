using System;
using System.Windows.Controls;
using Uninstall.Utilites;
using Uninstall.ViewModel.QuestionItem;

namespace Uninstall.Model
{
    /// <summary>
    /// One reason of the survey: its text, its sub-question panel and whether it is checked.
    /// </summary>
    public class QuestionModel : ModelBase
    {
        bool isChecked;

        public QuestionModel(int index, string key)
        {
            Index = index;
            Text = LanguageTool.GetResourceString(key);
        }

        public int Index { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// The reason's sub-question panel; its DataContext is the panel's view model.
        /// </summary>
        public UserControl Control { get; set; }

        public bool IsLastItem { get; set; }

        /// <summary>
        /// Checking the reason enables Submit and lets its panel replay its last sub-answer, so the
        /// helper image and button follow the reason.
        /// </summary>
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
                if (isChecked)
                {
                    EventItemChecked?.Invoke(this);
                    (Control?.DataContext as QuestionItemViewModelBase)?.OnQuestionChecked(Index);
                }
            }
        }

        public event Action<ModelBase> EventItemChecked;
    }
}
