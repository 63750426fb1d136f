/*
 * Each frame, once the watched Text shows an integer above minAmount, moves this UI element to sit
 * just right of that text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowAmount : MonoBehaviour {

	public Text follow;

	private string cuText;

	private RectTransform myRect;
	private RectTransform texRect;

	private int minAmount = 99999;

	// Use this for initialization
	void Start () {
		texRect = follow.transform as RectTransform;
		myRect = transform as RectTransform;
	}
	
	// Update is called once per frame
	void Update () {
		int len = 0;
		if(int.TryParse(follow.text,out len))
		{
			if(len > minAmount)
			{
				// The new x is the text's x plus its width, and y is kept.
				myRect.anchoredPosition = new Vector2(texRect.sizeDelta.x + texRect.anchoredPosition.x,myRect.anchoredPosition.y);
			}
		}
	}

}
