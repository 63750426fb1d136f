/*
 * Drives the material float _cuTime from InitTime up to MaxTime at AddTime per second, once per
 * unit of Num while TimeFlag is set, writing -1 at Start and between runs. With AddTime 20 and
 * MaxTime 1 a run lasts about 0.05 s; a negative Num keeps decrementing away from zero and goes on
 * repeating.
 */
using UnityEngine;

public class ShaderProperty : MonoBehaviour
{
    public Material material;
    public float MaxTime = 1;
    public float AddTime = 20;
    public float InitTime = 0;
    public bool TimeFlag = true;
    private float _cuTime;

    public int Num = 0;

    public void SetNum(int num)
    {
        Num = num;
    }

    void Start()
    {
        material.SetFloat("_cuTime", -1);
        _cuTime = InitTime;
    }

    // Update is called once per frame  
    void Update()
    {
        if (TimeFlag && (Num > 0 || Num < 0))
        {
            if (_cuTime < MaxTime)
            {
                _cuTime += Time.deltaTime * AddTime;
                material.SetFloat("_cuTime", _cuTime);
            }
            else
            {
                material.SetFloat("_cuTime", -1);
                Num--;
                _cuTime = InitTime;
            }
        }
    }
}
