/*
 * Writes translated text into the Text component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizeText : LocalizeComponent
{
    protected override void OnUpdate(string text)
    {
        GetComponent<Text>().text = text;
    }
}
