/*
 * Shows the child with the given name and hides the others.
 */
using UnityEngine;

public class ObjectSwitcher : MonoBehaviour
{
    public void Switch(string name)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(child.name == name);
        }
    }
}
