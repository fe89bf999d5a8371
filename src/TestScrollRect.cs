/*
 * ScrollRect subclass that passes drags to the base class and logs the pointer position when a
 * drag ends, plus a serializable string-list holder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TestScrollRect : ScrollRect
{
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        Debug.LogError(eventData.position);
    }
}

[Serializable]
public class TestData
{
    public List<string> list = new List<string>();
}
