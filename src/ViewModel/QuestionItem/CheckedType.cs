/*
 * Six option indices, Index_A through Index_F, numbered 0 to 5.
 */
namespace Uninstall.ViewModel.QuestionItem
{
    public enum CheckedType
    {
        Index_A = 0,
        Index_B,
        Index_C,
        Index_D,
        Index_E,
        Index_F
    }
}
