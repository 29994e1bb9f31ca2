/*
 * Data holders for stage icons, plus the element that renders one icon. OnSetData shows completed
 * and next stages with their number, and locked stages blank. Clicks are forwarded to whatever
 * handler was set in OnClickAction.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class StageGroupData
{
	public List<StageIconData> ListIconData;

	public StageGroupData ()
	{
		ListIconData = new List<StageIconData> ();
	}
}

public class StageIconData
{
	public int Id;
	public bool Completed;
	public bool IsNext;
}

public class StageIcon : BaseElement
{
	public Text txtNumber;
	public ObjectSwitcher switcher;
	
	public Action<StageIcon> OnClickAction { get; set; }

	protected override void OnSetData (object data)
	{
		// Direct cast, so data of any other type throws here.
		StageIconData stageIconData = (StageIconData)data;
		txtNumber.text = stageIconData.Id.ToString ();

		// Completed takes priority over IsNext when both are set.
		if (stageIconData.Completed) {
			switcher.Switch ("Completed");
		} else if (stageIconData.IsNext) {
			switcher.Switch ("Next");
		} else {
			switcher.Switch ("Lock");
			txtNumber.text = string.Empty;
		}
	}

	public void OnClick ()
	{
		if (OnClickAction != null) {
			OnClickAction (this);
		}
	}
}
