/*
 * Spins a transform with a phased speed curve and halts it near a target z angle. Play records the
 * current rotation and callback and starts a coroutine that advances the phase from Start to
 * Runing after StartTime and to Ending after EndTime more. Update then steps the rotation each
 * frame according to the phase, and End calls the callback once the spin has stopped.
 */
using UnityEngine;
using System.Collections;
using LuaInterface;

public class HuoyueAnimation : MonoBehaviour
{
    public enum PlayProgress
    {
        Stop,
        Start,
        Runing,
        Ending,
        End,
    }

    public bool AutoStart;
    public Vector3 StartSpeed;
    public Vector3 StartFactor;
    public float StartTime;

    public Vector2 Limit;

    public Vector3 EndFactor;
    public float EndTime;


    public Vector3 CuRotation;
    public Vector3 EndPos;

    LuaFunction callBack;

    public Transform Target;
    bool start = false;

    public PlayProgress cuProgress = PlayProgress.Stop;


    void Start()
    {
        if (AutoStart)
        {
            Play(null);
        }
    }

    public void Play(LuaFunction lf)
    {
        if (Target == null)
        {
            Target = transform;
        }
        // Ignored while a spin is active, so a second Play neither restarts the phases nor
        // replaces the callback, and lf is then not stored.
        if (!start)
        {
            if (callBack != null)
            {
                callBack.Dispose();
                callBack = null;
            }
            CuRotation = Target.localRotation.eulerAngles;
            callBack = lf;
            cuProgress = PlayProgress.Start;
            start = true;
            StartCoroutine(EndStart(StartTime, EndTime));
        }
    }

    IEnumerator EndStart(float startTime, float endTime)
    {
        yield return new WaitForSeconds(startTime);
        cuProgress = PlayProgress.Runing;
        yield return new WaitForSeconds(endTime);
        cuProgress = PlayProgress.Ending;
    }

    public void Stop()
    {
        start = false;
        cuProgress = PlayProgress.Stop;
        // Ends the phase timer too, so it cannot move a later Play's progress early.
        StopAllCoroutines();
    }

    void Update()
    {
        if (start)
        {

            // Only the z speed is compared with Limit, yet the factors scale all three axes of
            // StartSpeed.
            float cuV = Mathf.Abs(StartSpeed.z);
            switch (cuProgress)
            {

                case PlayProgress.Stop:
                    start = false;
                    break;
                case PlayProgress.Start:
                    // Accelerates each frame while below Limit.x; with a speed of 100 and
                    // StartFactor.z of 1.1 the next frame uses 110.
                    if (cuV < Limit.x)
                    {
                        StartSpeed *= StartFactor.z;
                    }
                    CuRotation += StartSpeed * Time.deltaTime;
                    Target.localRotation = Quaternion.Euler(CuRotation);
                    break;
                case PlayProgress.Runing:
                    if (cuV > Limit.y)
                    {
                        StartSpeed *= EndFactor.z;
                    }
                    CuRotation += StartSpeed * Time.deltaTime;
                    Target.localRotation = Quaternion.Euler(CuRotation);
                    break;
                case PlayProgress.Ending:
                    if (cuV > Limit.y)
                    {
                        StartSpeed *= EndFactor.z;
                    }
                    CuRotation += StartSpeed * Time.deltaTime;
                    Target.localRotation = Quaternion.Euler(CuRotation);
                    //转到叠加一个下一轮的角度开始停止,这里先将角度取正;
                    float absZ = Mathf.Abs(CuRotation.z) + 30;
                    // Folds the angle into 0 to 360; for example, CuRotation.z of -700 gives absZ
                    // 730, temp 2 and EndZ 10.
                    int temp = (int)(absZ / 360);
                    float EndZ = absZ - temp * 360;
                    if (EndPos.z < 0)
                    {
                        EndPos *= -1;
                    }
                    // Switches to End once the target lies within 5 degrees of the angle 30
                    // degrees past the current one.
                    if (EndPos.z >= (EndZ - 5) && EndPos.z <= (EndZ + 5))
                    {
                        cuProgress = PlayProgress.End;
                    }
                    break;
                case PlayProgress.End:
                    if (cuV > Limit.y)
                    {
                        StartSpeed *= EndFactor.z;
                    }
                    CuRotation += StartSpeed * Time.deltaTime;
                    //停止误差10度的情况下;
                    float absZ2 = Mathf.Abs(CuRotation.z);
                    int temp2 = (int)(absZ2 / 360);
                    float EndZ2 = absZ2 - temp2 * 360;
                    if (EndPos.z < 0) EndPos *= -1;
                    Target.localRotation = Quaternion.Euler(CuRotation);
                    // Stops when the folded angle is up to 10 degrees short of EndPos.z; with
                    // EndPos.z at 90, any EndZ2 from 80 to 90 qualifies.
                    if (EndPos.z >= EndZ2 && EndPos.z <= (EndZ2 + 10))
                    {
                        cuProgress = PlayProgress.Stop;
                        start = false;
                        // The callback is kept rather than disposed here, so a later Play disposes
                        // it before storing a new one.
                        if (callBack != null)
                        {
                            callBack.Call();
                        }
                    }
                    break;
            }
        }
    }
}
