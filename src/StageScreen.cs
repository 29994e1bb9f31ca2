/*
 * Stage selection grid of 100 icons. OnCreate builds the icons once, and each OnShow refreshes
 * their state, marks the first uncompleted stage as next, and scrolls so its row is in view. Only
 * completed stages or the next one open the play screen.
 */
using UnityEngine;
using UI;
using UnityEngine.UI;

public class StageScreen : UI.Screen
{
	public ScrollRect scrollRect;
	public ListElement listIcon;
	public int iconPerRow = 4;

	public override void OnCreate ()
	{
		for (int i = 0; i < 100; i++) {
			// If the list's element is not a StageIcon the cast gives null and the next line
			// throws.
			var stageIcon = listIcon.Add () as StageIcon;
			stageIcon.OnClickAction = OnClickIcon;
		}
	}

	public override void OnShow (params object[] param)
	{
		var firstPlay = 1;
		var hasNext = false;
		for (int i = 1; i <= 100; i++) {
			StageIconData data = new StageIconData {
				Id = i,
				Completed = StageService.Instance.IsCompleted (i)
			};

			// find next for first play
			if (!data.Completed && !hasNext) {
				data.IsNext = true;
				firstPlay = i;
				hasNext = true;
			}

			// Relies on OnCreate having made exactly 100 elements in order, with stage i at index
			// i - 1.
			listIcon.Elements [i - 1].SetData (data);
		}

		// scroll for first play
		{
			var firstRow = 1;
			// With 4 per row, lastRow = 99 / 4 - 1 = 23; stage 41 is in row 10, so p = (10 - 1) /
			// 22, about 0.41, and the view sits at 0.59. Rows 0 and 1 clamp to the top.
			var lastRow = 99 / iconPerRow - 1;
			var currentRow = (firstPlay - 1) / iconPerRow;
			var p = Mathf.Clamp01 ((currentRow - firstRow) * 1f / (lastRow - firstRow));
			scrollRect.verticalNormalizedPosition = 1 - p;
		}

		UIController.Instance.HideElement<CoinElement> ();
		UIController.Instance.HideElement<VideoIconElement> ();
	}

	private void OnClickIcon (StageIcon icon)
	{
		// Taps on locked icons are ignored.
		StageIconData data = icon.GetData () as StageIconData;
		if (data.Completed || data.IsNext) {
			var stage = StageService.Instance.GetStage (data.Id);
			UIController.Instance.SwitchScreen<PlayScreen> (stage);
		}
	}

	public void Back ()
	{
		UIController.Instance.SwitchScreen<HomeScreen> ();
	}
}
