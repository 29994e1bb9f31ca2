/*
 * On wake, activates one randomly chosen sky object and deactivates all the others; an empty array
 * changes nothing.
 */
using UnityEngine;

public class SkyControl : MonoBehaviour
{
	public GameObject[] skyList;

	private void Awake ()
	{
		var rand = UnityEngine.Random.Range (0, skyList.Length);
		for (int i = 0; i < skyList.Length; i++) {
			if (i == rand) {
				skyList [i].SetActive (true);
			} else {
				skyList [i].SetActive (false);
			}
		}
	}
}
