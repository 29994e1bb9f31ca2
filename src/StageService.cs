/*
 * Stage queries and seeding. A stage counts as completed when the player's data holds a record
 * with its id. CreateStageData deletes all master stages, and only in the delete's completion
 * writes 100 new ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StageService : Service<StageService>
{
	public bool IsCompleted (int stageId)
	{
		return DataService<UserData>.Instance.Get<UserStage> (stageId.ToString ()) != null;
	}

	public MasterStage GetStage (int stageId)
	{
		return DataService<MasterData>.Instance.Get<MasterStage> (stageId.ToString ());
	}

	public void CreateStageData ()
	{
		var listMasterStage = DataService<MasterData>.Instance.GetAll<MasterStage> ();
		DataService<MasterData>.Instance.DeleteList<MasterStage> (listMasterStage.Select (item => item.Id).ToList (), () => {
			// Target scores rise by one per stage: stage 1 needs 5, stage 2 needs 6 and stage 100
			// needs 104.
			var targetScore = 5;
			var inc = 1;

			var listStage = new List<MasterStage> ();
			for (int i = 1; i <= 100; i++) {
				var stage = new MasterStage {
					Id = i.ToString (),
					TargetScore = targetScore
				};
				listStage.Add (stage);
				targetScore += inc;
			}
			DataService<MasterData>.Instance.PutList (listStage, () => {
				Debug.Log ("Success");
			});
		});
	}
}
