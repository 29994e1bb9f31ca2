/*
 * Popup transition kinds; None is zero and so the default value.
 */
namespace UI
{
    public enum PopupTransitionType
    {
        None,
        Scale,
        TopDownOutBounce,
        BottomUp,
    }
}
