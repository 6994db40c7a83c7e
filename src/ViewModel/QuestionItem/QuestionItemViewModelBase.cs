/*
 * Base view model for one survey question's sub-choices and free-text answers. Clicking a
 * sub-choice runs CommandClick, which parses the clicked value into LastCheckedType and calls the
 * subclass's OnReasonChanged, and each subclass raises an image-change event. GetSubmitData later
 * turns the last sub-choice, the software name and the matching answer into key/value pairs for
 * submission.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Uninstall.Model;
using Uninstall.Utilites;

namespace Uninstall.ViewModel.QuestionItem
{
    public abstract class QuestionItemViewModelBase : ModelBase
    {
        #region Properties
        int _lastIndex;
        string softwareName = "";
        string answer1;
        string answer2;
        string answer3;
        string answer4;

        /// <summary>
        /// Starts as Index_A, so a question selected before any sub-choice is clicked reports
        /// sub-choice A.
        /// </summary>
        protected CheckedType LastCheckedType { get; private set; }

        public string SoftwareName
        {
            get => softwareName;
            set
            {
                softwareName = value;
                OnPropertyChanged(nameof(SoftwareName));
            }
        }

        public string Answer1
        {
            get => answer1;
            set
            {
                answer1 = value;
                OnPropertyChanged(nameof(Answer1));
            }
        }

        public string Answer2
        {
            get => answer2;
            set
            {
                answer2 = value;
                OnPropertyChanged(nameof(Answer2));
            }
        }

        public string Answer3
        {
            get => answer3;
            set
            {
                answer3 = value;
                OnPropertyChanged(nameof(Answer3));
            }
        }

        public string Answer4
        {
            get => answer4;
            set
            {
                answer4 = value;
                OnPropertyChanged(nameof(Answer4));
            }
        }

        public ICommand CommandClick { get; private set; }
        #endregion

        public QuestionItemViewModelBase()
        {
            LastCheckedType = CheckedType.Index_A;
            // The command parameter from the view goes straight to OnClick, so it must be the text
            // of a CheckedType name.
            CommandClick = new ClickCommand(OnClick);
        }

        public abstract void OnReasonChanged(CheckedType type);

        /// <summary>
        /// Re-applies the last sub-choice, so selecting this question again restores its image and
        /// button in the main view.
        /// </summary>
        public void OnQuestionChecked(int index)
        {
            _lastIndex = index;
            OnClick(LastCheckedType);
        }

        void OnClick(object obj)
        {
            // Enum.Parse accepts the member name, such as "Index_C", or its number as text. A null
            // parameter or an unknown name throws here, before LastCheckedType changes.
            var type = (CheckedType)Enum.Parse(typeof(CheckedType), obj?.ToString());
            LastCheckedType = type;
            OnReasonChanged(type);
        }

        public Dictionary<string, string> GetSubmitData()
        {
            var data = new Dictionary<string, string>();
            // Turns the sub-choice into a letter by adding its numeric value to 'A'. If Index_C
            // has the value 2, the result is "C".
            data.Add("selectsubindex", ((char)('A' + (int)LastCheckedType)).ToString());
            // An empty name is sent as the literal text "null", never as an empty value.
            if (string.IsNullOrEmpty(softwareName))
            {
                data.Add("competitor", "null");
            }
            else
            {
                data.Add("competitor", softwareName);
            }

            // Only the answer that belongs to the chosen sub-choice is used: A uses answer1
            // through D uses answer4. Sub-choices E and F, or an empty matching answer, leave
            // suggest empty.
            string suggest = string.Empty;
            if (LastCheckedType == CheckedType.Index_A && !string.IsNullOrEmpty(answer1))
            {
                suggest = answer1;
            }
            else if (LastCheckedType == CheckedType.Index_B && !string.IsNullOrEmpty(answer2))
            {
                suggest = answer2;
            }
            else if (LastCheckedType == CheckedType.Index_C && !string.IsNullOrEmpty(answer3))
            {
                suggest = answer3;
            }
            else if (LastCheckedType == CheckedType.Index_D && !string.IsNullOrEmpty(answer4))
            {
                suggest = answer4;
            }

            if (string.IsNullOrEmpty(suggest))
            {
                data.Add("suggest", "null");
            }
            else
            {
                data.Add("suggest", suggest);
            }
            return data;
        }
    }
}
