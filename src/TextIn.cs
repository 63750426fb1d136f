/*
 * Types s into t one character at a time, appended to whatever t already shows, once Play has
 * copied s into ss. Each character waits for cuTime to reach time, and the component destroys
 * itself after the last; a negative time writes s at once and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextIn : MonoBehaviour
{
    public Text t;
    public float time;
    private float cuTime;
    public string s;
    private char[] ss;
    private int cuCount;

    public void Play()
    {
        if (time < 0)
        {
            t.text = s;
            Destroy(this);
        }
        else
        {
            ss = s.ToCharArray();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ss != null)
        {
            if (cuTime < time)
            {
                cuTime += Time.deltaTime;
            }
            else
            {
                cuTime = 0;
                if (cuCount < ss.Length)
                {
                    t.text = t.text + ss[cuCount];
                    cuCount++;
                }
                else
                {
                    Destroy(this);
                }
            }
        }
    }
}
