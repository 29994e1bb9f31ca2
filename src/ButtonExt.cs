/*
 * Button subclass that, after normal click handling, makes Back-type buttons call UIController's
 * Back and then reports each click's type to one static handler shared by all buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;


public class ButtonExt : Button
{
	public enum ButtonType
	{
		Normal,
		Back
	}
	public ButtonType buttonType;
	
	public override void OnPointerClick (PointerEventData eventData)
	{
		base.OnPointerClick (eventData);
		if (buttonType == ButtonType.Back && UIController.Instance != null) {
			UIController.Instance.Back ();
		}

		if (OnClickAction != null) {
			OnClickAction (buttonType);
		}
	}
	
	/// <summary>
	/// Static, so assigning it replaces the previous handler for every ButtonExt at once.
	/// </summary>
	public static Action<ButtonType> OnClickAction { get; set; }
}
