/*
 * For the sixth reason, every sub-choice shows the compatibility image with no button and an empty
 * URL key. None of the switch branches does anything more, so which sub-choice was picked makes no
 * difference.
 */
using Uninstall.Utilites;

namespace Uninstall.ViewModel.QuestionItem
{
    public class QuestionItem6ViewModel : QuestionItemViewModelBase
    {
        public override void OnReasonChanged(CheckedType type)
        {
            EventManager.OnChangeQuestionImage("IMG_Question_Compatibility");
            switch (type)
            {
                case CheckedType.Index_A:
                    break;
                case CheckedType.Index_B:
                    break;
                case CheckedType.Index_C:
                    break;
                case CheckedType.Index_D:
                    break;
                case CheckedType.Index_E:
                    break;
                case CheckedType.Index_F:
                    break;
                default:
                    break;
            }
        }
    }
}
