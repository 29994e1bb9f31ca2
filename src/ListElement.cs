/*
 * A list of items created from itemPrefab under this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListElement : MonoBehaviour
{
    public BaseElement itemPrefab;

    public List<BaseElement> Elements { get; } = new List<BaseElement>();

    public BaseElement Add()
    {
        var element = itemPrefab.AddChild(transform);
        Elements.Add(element);
        return element;
    }
}
