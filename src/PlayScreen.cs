/*
 * Gameplay screen that starts the PlayController on show and displays the score, a progress bar
 * and a queue of "+score" pop-ups. AddScore queues amounts, and CheckPlusEffect plays them one at
 * a time, calling itself again from each effect's completion callback. When the queue is empty it
 * parks itself in plusEffectTrigger, so the next AddScore restarts the chain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayScreen : UI.Screen
{
	public Text scoreText;
	public Text speedUp;
	public Text plusText;
	private System.Action plusEffectTrigger;
	public GameObject rocketButton;
	public GameObject hand;
	public DragVector dragVector;
	private List<int> listPlusEffect = new List<int>();
	public PercentBar percentBar;

	public override void OnShow (params object[] param)
	{
		scoreText.text = string.Empty;
		speedUp.text = string.Empty;
		plusText.text = string.Empty;
		CheckPlusEffect ();

		hand.SetActive (true);

		this.After (2f, () => {
			hand.SetActive(false);
		});

		// The first parameter must be the stage to play: a missing argument throws, and an object
		// of another type becomes null.
		MonoReference<PlayController>.Instance.Play (param [0] as MasterStage);
		percentBar.Reset ();
		rocketButton.SetActive (MonoReference<PlayController>.Instance.RocketCount > 0);
	}

	public void SetScore (int score, int targetScore)
	{
		scoreText.text = score + "/" + targetScore;
		scoreText.rectTransform.localScale = 0.5f * Vector3.one;
		LeanTween.scale (scoreText.rectTransform, Vector3.one, 0.5f)
			.setEase (LeanTweenType.easeOutElastic);
		// E.g. score 7 of target 10 fills the bar to 0.7, and scores above the target cap it at 1.
		percentBar.Percent = Mathf.Clamp01 (score * 1f / targetScore);
	}

	public void ShootOnClick ()
	{
		AudioManager.Instance.PlaySound (SoundDefine.Shoot);
		MonoReference<PlayController>.Instance.Shoot ();
	}

	public void AddScore (int score)
	{
		listPlusEffect.Add (score);
		if (plusEffectTrigger != null) {
			plusEffectTrigger.Invoke ();
			plusEffectTrigger = null;
		}
	}

	private void CheckPlusEffect ()
	{
		// Unity's overloaded equality makes this true once the screen is destroyed, ending a chain
		// whose effect completed late.
		if (this == null) {
			return;
		}
		if (listPlusEffect.Count > 0) {
			int score = listPlusEffect [0];
			listPlusEffect.RemoveAt (0);
			CommonUtil.PlusEffect (plusText, "+" + score, 50, () => {
				CheckPlusEffect ();
			});
		} else {
			// AddScore invokes this once and then clears it, restarting the chain for the newly
			// queued amount.
			plusEffectTrigger = CheckPlusEffect;
		}
	}
}
