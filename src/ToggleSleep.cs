/*
 * Blocks the Toggle for duration seconds after each click on it while interactable, and a
 * coroutine re-enables it. OnDisable restores it, since Unity stops an object's coroutines when it
 * is deactivated.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleSleep : MonoBehaviour, IPointerClickHandler
{
    public float duration = 0.5f;
    bool sleeping = false;
    Toggle button;

    void Awake()
    {
        button = GetComponentInChildren<Toggle>();
    }

    void OnDisable()
    {
        button.interactable = true;
        sleeping = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {

        if (button.interactable) Sleep(duration);
    }

    public void Sleep(float time)
    {
        if (gameObject.activeInHierarchy)
        {
            button.interactable = false;
            // A repeated Sleep keeps the toggle blocked but starts no new coroutine, so the first
            // timer decides when it returns.
            if (sleeping)
            {
                return;
            }
            sleeping = true;
            StartCoroutine(DoSleep(time));
        }
    }

    IEnumerator DoSleep(float time)
    {
        yield return new WaitForSeconds(time);
        button.interactable = true;
        sleeping = false;
    }
}
