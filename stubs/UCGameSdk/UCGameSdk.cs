// Stand-in for the UC game SDK bridge (UCGameSdk, SDKParams) that AliBabaSdk calls: there is no
// device or billing service here, so each call is only logged and recorded in UCGameSdk.Calls.
// Nothing ever answers a payment as paid.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Parameters for submitRoleData: a plain key/value map.
public class SDKParams : Dictionary<string, object>
{
}

// One call that reached the SDK, with a copy of its parameters (null when it had none).
public sealed class UCGameSdkCall
{
    public string Method { get; }
    public Dictionary<string, object> Params { get; }

    public UCGameSdkCall(string method, Dictionary<string, object> parameters)
    {
        Method = method;
        Params = parameters;
    }

    public override string ToString()
    {
        string args = Params == null ? "" : string.Join(", ", Params.Select(p => p.Key + "=" + p.Value));
        return "UCGameSdk." + Method + "(" + args + ")";
    }
}

public static class UCGameSdk
{
    // Every call, in order; lock on the list to read it while calls may come in.
    public static readonly List<UCGameSdkCall> Calls = new List<UCGameSdkCall>();

    public static void initSDK() { Record("initSDK", null); }

    public static void login() { Record("login", null); }

    public static void exitSDK() { Record("exitSDK", null); }

    public static void submitRoleData(SDKParams parameters) { Record("submitRoleData", parameters); }

    // Recorded only: no billing service answers, so no payment is ever reported paid.
    public static void pay(Dictionary<string, object> parameters) { Record("pay", parameters); }

    static void Record(string method, Dictionary<string, object> parameters)
    {
        var call = new UCGameSdkCall(method, parameters == null ? null : new Dictionary<string, object>(parameters));
        lock (Calls) Calls.Add(call);
        Debug.Log(call.ToString());
    }
}
