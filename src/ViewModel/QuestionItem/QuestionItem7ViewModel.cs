/*
 * For the seventh reason, the feedback image is always requested first. For sub-choice B, a second
 * event then shows the discount image with the Buy button. The handler resets all buttons on each
 * event, so only the second request's state remains.
 */
using Uninstall.Utilites;

namespace Uninstall.ViewModel.QuestionItem
{
    public class QuestionItem7ViewModel : QuestionItemViewModelBase
    {
        public override void OnReasonChanged(CheckedType type)
        {
            EventManager.OnChangeQuestionImage("IMG_Question_Feedback");
            switch (type)
            {
                case CheckedType.Index_B:
                    EventManager.OnChangeQuestionImage("IMG_Question_Discount", ButtonType.Buy, "Uninstalling_Discount_URL");
                    break;
                case CheckedType.Index_A:
                case CheckedType.Index_C:
                case CheckedType.Index_D:
                case CheckedType.Index_E:
                case CheckedType.Index_F:
                default:
                    break;
            }
        }
    }
}
