/*
 * UI element whose click handler opens the settings popup.
 */
namespace UI
{
    public class SettingElement : Element
    {
        public void OnClickSetting()
        {
            UIController.Instance.ShowPopup<SettingPopup>();
        }
    }
}
