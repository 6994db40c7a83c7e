/*
 * Sets the side panel for the third reason. Sub-choice A shows the upgrade image with the Upgrade
 * button and the upgrade URL. B shows the same image with no button and an empty URL key. Any
 * other choice raises no event, so the current display stays.
 */
using Uninstall.Utilites;

namespace Uninstall.ViewModel.QuestionItem
{
    public class QuestionItem3ViewModel : QuestionItemViewModelBase
    {
        public override void OnReasonChanged(CheckedType type)
        {
            switch (type)
            {
                case CheckedType.Index_A:
                    EventManager.OnChangeQuestionImage("IMG_Question_Upgrade", ButtonType.Upgrade, "Uninstalling_Upgrade_URL");
                    break;
                case CheckedType.Index_B:
                    EventManager.OnChangeQuestionImage("IMG_Question_Upgrade");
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
