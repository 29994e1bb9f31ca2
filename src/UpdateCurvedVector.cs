/*
 * Each frame, passes the shared CurvedControl's curve vector to the mesh renderers found under
 * this object at wake; renderers added later are not included.
 */
using UnityEngine;

public class UpdateCurvedVector : MonoBehaviour
{
	private MeshRenderer[] renderers;
	
	private void Awake ()
	{
		renderers = GetComponentsInChildren<MeshRenderer> ();
	}

	private void Update ()
	{
		GameUtil.SetCurVect (renderers, MonoReference<CurvedControl>.Instance.curVect);
	}
}
