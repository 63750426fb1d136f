/*
 * Shows the child named "container" only while this object's Y rotation is below 90 or from 270
 * degrees on, and hides it while the object is turned away.
 */
using UnityEngine;

public class BackHideComponent : MonoBehaviour {
    GameObject parent;
    private float angle;
    void Awake()
    {
        parent = transform.FindChild("container").gameObject;
    }
	// Update is called once per frame
	void Update () 
    {
        angle = Mathf.Abs(transform.eulerAngles.y);
        if ((angle < 90) || (angle >= 270 && angle < 360))
        {
            parent.SetActive(true);
        }
        else
        {
            parent.SetActive(false);
        }
	}
}
