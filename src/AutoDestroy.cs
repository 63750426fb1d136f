/*
 * Destroys its GameObject on Awake: at once if destroyAfterLaunchered is set and Launcher.Instance
 * exists, otherwise after delay seconds.
 */
using UnityEngine;
using GameLogic;

public class AutoDestroy : MonoBehaviour
{

    public float delay;
    public bool destroyAfterLaunchered;
    void Awake()
    {
        if (destroyAfterLaunchered)
        {
            if (Launcher.Instance != null)
                Destroy(gameObject, 0);
        }
        else
            Destroy(gameObject, delay);
    }
}
