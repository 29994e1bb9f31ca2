/*
 * Player-data operations on UserData: creating the first profile, updating play counters before a
 * game, recording stage completion after it, and changing coins. Multi-step writes go through a
 * DataBatch, and the caller's callback runs only when the batch executes. GetUserInfo returns the
 * single UserInfo record that the other methods read and change.
 */
using UnityEngine;
using System;

public class ProcessEndGameData
{
	public bool IsCompleted;
	public string StageId;
}

public class ProcessStartGameData
{
	public bool ShowInterstitial;
}

public class UserDataService : Service<UserDataService>
{
	/// <summary>
	/// Creates a profile only when none exists (id "1", car "1", 500 coins); otherwise it executes
	/// an empty batch so onSuccess still runs.
	/// </summary>
	public void InitFirstUserData (Action onSuccess)
	{
		DataBatch batch = DataService<UserData>.Instance.NewDataBatch ();

		var id = 1.ToString ();
		var userInfo = DataService<UserData>.Instance.GetOne<UserInfo> ();
		if (userInfo == null) {
			userInfo = new UserInfo {
				Id = id,
				CurCar = id,
				Coin = 500
			};
			batch.Put (userInfo);
		}

		batch.Execute (onSuccess);
	}

	public void ProcessStartGame (Action<ProcessStartGameData> onSuccess)
	{
		DataBatch batch = DataService<UserData>.Instance.NewDataBatch ();
		ProcessStartGameData data = new ProcessStartGameData ();

		var userInfo = GetUserInfo ();
		userInfo.InterstitialCounter++;
		userInfo.PlayCount++;
		// E.g. with PlayPerInterstitial at 3, the third, sixth and ninth games set
		// ShowInterstitial and reset the counter.
		if (userInfo.InterstitialCounter >= GameConfig.PlayPerInterstitial) {
			userInfo.InterstitialCounter = 0;
			data.ShowInterstitial = true;
		}
		batch.Put (userInfo);
		
		batch.Execute (() => {
			onSuccess (data);
		});
	}

	public void ProcessEndGame (MasterStage stage, int score, Action<ProcessEndGameData> onSuccess)
	{
		DataBatch batch = DataService<UserData>.Instance.NewDataBatch ();

		var isCompleted = score >= stage.TargetScore;
		ProcessEndGameData data = new ProcessEndGameData ();
		// Only a stage's first completion reports IsCompleted and writes a record; winning again
		// leaves the result at its defaults.
		if (isCompleted) {
			var userStage = DataService<UserData>.Instance.Get<UserStage> (stage.Id);
			if (userStage == null) {
				data.IsCompleted = true;
				data.StageId = stage.Id;
				userStage = new UserStage {
					Id = stage.Id
				};
				batch.Put (userStage);
			}
		}

		batch.Execute (() => {
			onSuccess (data);
		});
	}

	public UserInfo GetUserInfo ()
	{
		return DataService<UserData>.Instance.GetOne<UserInfo> ();
	}

	public void UpdateUserInfo (UserInfo userInfo, Action onSuccess)
	{
		DataService<UserData>.Instance.Put (userInfo, onSuccess);
	}

	/// <summary>
	/// Negative amounts subtract, and no lower bound is applied to the balance here.
	/// </summary>
	public void IncreaseCoin (int coin, System.Action onSuccess = null)
	{
		var userInfo = GetUserInfo ();
		userInfo.Coin += coin;
		UpdateUserInfo (userInfo, onSuccess);
	}
}
