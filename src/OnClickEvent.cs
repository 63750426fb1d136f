using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Runs every listener added to it when its object is clicked.
/// </summary>
public class OnClickEvent : MonoBehaviour, IPointerClickHandler
{
    private Action listeners;

    public void AddListeners(Action action)
    {
        listeners += action;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (listeners != null)
            listeners();
    }
}
