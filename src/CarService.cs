/*
 * Answers questions about cars and the player's current car by combining master car records with
 * the player's owned cars and user info. A purchase writes the owned car, the reduced coin total
 * and the new current car in one batch, and onSuccess runs when that batch executes. MakeCarData
 * seeds the five master cars.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class CarService : Service<CarService>
{
	public MasterCar GetCurrentCar ()
	{
		return GetCar (UserDataService.Instance.GetUserInfo ().CurCar);
	}

	public MasterCar GetCar (string carId)
	{
		return DataService<MasterData>.Instance.Get<MasterCar> (carId);
	}

	/// <summary>
	/// Cars costing 0 count as unlocked without an owned record; any other car is unlocked only
	/// when a user car with the same id exists.
	/// </summary>
	public bool IsUnlock (string carId)
	{
		var car = DataService<MasterData>.Instance.Get<MasterCar> (carId);
		if (car != null && car.Cost == 0) {
			return true;
		}
		return DataService<UserData>.Instance.Get<UserCar> (carId) != null;
	}

	public bool IsCurrentCar (string carId)
	{
		return UserDataService.Instance.GetUserInfo ().CurCar == carId;
	}

	public void SetCurrentCar (string carId, System.Action onSuccess)
	{
		var userInfo = UserDataService.Instance.GetUserInfo ();
		userInfo.CurCar = carId;
		UserDataService.Instance.UpdateUserInfo (userInfo, onSuccess);
	}

	/// <summary>
	/// An already unlocked car goes straight to onError, and too few coins shows a notice that is
	/// given onError.
	/// </summary>
	public void BuyCar (MasterCar car, Action onSuccess, Action onError)
	{
		if (!IsUnlock (car.Id)) {
			UserInfo userInfo = UserDataService.Instance.GetUserInfo ();
			if (userInfo.Coin >= car.Cost) {
				DataBatch batch = DataService<UserData>.Instance.NewDataBatch ();
				var userCar = new UserCar {
					Id = car.Id
				};
				batch.Put (userCar);
				userInfo.Coin -= car.Cost;
				userInfo.CurCar = car.Id;
				batch.Put (userInfo);
				batch.Execute (onSuccess);
			} else {
				UIController.Instance.Notify ("Not Enough Coin", onError);
			}
		} else {
			onError ();
		}
	}

	/// <summary>
	/// Produces ids "1" to "5" with costs 0, 1000, 2000, 3000, 4000 and guns 2, 4, 6, 8, 10, so car
	/// "1" is the free one.
	/// </summary>
	public void MakeCarData ()
	{
		int cost = 0;
		int gun = 2;
		var batch = DataService<MasterData>.Instance.NewDataBatch ();
		for (int i = 1; i <= 5; i++) {
			MasterCar car = new MasterCar {
				Id = i.ToString (),
				Cost = cost,
				Gun = gun
			};
			cost += 1000;
			gun += 2;

			batch.Put (car);
		}
		batch.Execute (() => {
			Debug.Log ("Success");
		});
	}

	public List<MasterCar> GetAllCar ()
	{
		// Orders by id as text, so "10" would sort before "2"; for the five seeded ids the order
		// matches their numbers.
		return DataService<MasterData>.Instance.GetAll<MasterCar> ().OrderBy (x => x.Id).ToList ();
	}
}
