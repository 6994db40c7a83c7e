/*
 * For the fifth reason, every sub-choice shows the feedback image with no button and an empty URL
 * key. The switch that follows has no branch that adds anything, so the sub-choice never changes
 * the display.
 */
using Uninstall.Utilites;

namespace Uninstall.ViewModel.QuestionItem
{
    public class QuestionItem5ViewModel : QuestionItemViewModelBase
    {
        public override void OnReasonChanged(CheckedType type)
        {
            EventManager.OnChangeQuestionImage("IMG_Question_Feedback");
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
