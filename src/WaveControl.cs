/*
 * Spawns waves of pooled coins and enemies ahead of this object while playing is true. Each wave
 * uses three slots at shuffled x and z offsets, with one coin and up to two randomly chosen free
 * enemies. Update starts a new wave when nothing from the current one is visible, or when this
 * object's z passes the furthest visible object by more than the wave distance. listObject tracks
 * only the latest wave.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WaveControl : MonoReference<WaveControl>
{
	const int WAVE_COUNT = 3;

	public bool playing = false;

	public EnemyControl[] enemyPrefabs;

	public CoinControl coinPrefab;

	private ListPool<EnemyControl> listPoolEnemy;

	private ListPool<CoinControl> listPoolCoin;

	private float[] offsetX;

	private float[] offsetZ;

	public float timeScale = 1;

	private List<ObjectPool> listObject = new List<ObjectPool> ();

	public List<ObjectPool> ListObject {
		get {
			return listObject;
		}
	}

	public override void OnAwake ()
	{
		base.OnAwake ();

		// Three lanes 2.55 apart; the array length must equal WAVE_COUNT because NewWave indexes
		// both offset arrays by i.
		offsetX = new float[]{ -2.55f, 0, 2.55f };
		offsetZ = new float[WAVE_COUNT];
		for (int i = 0; i < WAVE_COUNT; i++) {
			// Depth offsets 0, 25 and 50, so one wave spans 50 units.
			offsetZ [i] = i * EnemyDistance ();
		}

		listPoolEnemy = new ListPool<EnemyControl> ();
		for (int i = 0; i < enemyPrefabs.Length; i++) {
			listPoolEnemy.Add (enemyPrefabs [i], null, 2);
		}

		listPoolCoin = new ListPool<CoinControl> ();
		listPoolCoin.Add (coinPrefab, null, 10);
	}

	private void Update ()
	{
		if (playing) {
			ObjectPool lastObject = LastObject ();
			if (lastObject == null) {
				NewWave ();
			} else {
				// E.g. if the furthest visible object is at z 100, a new wave starts once this
				// object passes z 130.
				float diff = transform.position.z - lastObject.transform.position.z;
				if (diff > WaveDistance()) {
					NewWave ();
				}
			}
		}
	}

	/// <summary>
	/// Only visible objects count; with none visible it returns null and Update spawns at once.
	/// </summary>
	private ObjectPool LastObject ()
	{
		ObjectPool lastObject = null;
		float maxZ = float.MinValue;
		for (int i = 0; i < listObject.Count; i++) {
			var obj = listObject [i];
			if (obj.IsVisible) {
				float z = obj.transform.position.z;
				if (z > maxZ) {
					maxZ = z;
					lastObject = obj;
				}
			}
		}
		return lastObject;
	}

	private void NewWave ()
	{
		Reshuffle (offsetX);
		Reshuffle (offsetZ);

		var listNewObject = new List<ObjectPool> ();
		// Only the first slot takes a coin and the rest take enemies; the offsets were shuffled
		// first, so the coin's lane and depth are random.
		var coinChance = 1;

		for (int i = 0; i < WAVE_COUNT; i++) {
			var position = transform.position + new Vector3 (offsetX [i], 0, offsetZ [i]);
			if (coinChance > 0) {
				coinChance--;
				var coin = listPoolCoin.FindOne ();
				// When a pool has nothing free, that slot stays empty for this wave.
				if (coin != null) {
					coin.StartWave (position);
					listNewObject.Add (coin);
				}
			} else {
				List<EnemyControl> list = listPoolEnemy.AvailableList ();
				if (list.Count > 0) {
					var enemy = list [UnityEngine.Random.Range (0, list.Count)];
					enemy.StartWave (position);
					listNewObject.Add (enemy);
				}
			}
		}

		// Replaced rather than appended, so objects from older waves no longer count for
		// LastObject.
		listObject.Clear ();
		listObject.AddRange (listNewObject);
	}

	/// <summary>
	/// In-place Fisher-Yates shuffle: each position swaps with a random one at or after it, so
	/// every order is equally likely.
	/// </summary>
	private void Reshuffle (float[] values)
	{
		for (int t = 0; t < values.Length; t++) {
			var tmp = values [t];
			var r = UnityEngine.Random.Range (t, values.Length);
			values [t] = values [r];
			values [r] = tmp;
		}
	}
	
	private float EnemyDistance ()
	{
		return 25;
	}

	private float WaveDistance ()
	{
		return EnemyDistance () + 5;
	}
}
