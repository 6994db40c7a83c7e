/*
 * Sets the side panel for the second reason. Sub-choice A shows the discount image with the Buy
 * button and the discount URL. B shows the feedback image with no button. Any other choice raises
 * no event, so the image, button and URL already shown stay as they were.
 */
using Uninstall.Utilites;

namespace Uninstall.ViewModel.QuestionItem
{
    public class QuestionItem2ViewModel : QuestionItemViewModelBase
    {
        public override void OnReasonChanged(CheckedType type)
        {
            switch (type)
            {
                case CheckedType.Index_A:
                    EventManager.OnChangeQuestionImage("IMG_Question_Discount", ButtonType.Buy, "Uninstalling_Discount_URL");
                    break;
                case CheckedType.Index_B:
                    EventManager.OnChangeQuestionImage("IMG_Question_Feedback");
                    break;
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
