using System.Collections.Generic;

/// <summary>
/// A list of callbacks run in the order appended. Appending one already there does nothing.
/// </summary>
public class UserDelegate
{
    public delegate void CallBack(params object[] args);

    private List<CallBack> calls = new List<CallBack>();

    public void AppendCalls(CallBack callBack)
    {
        if (callBack != null && !calls.Contains(callBack))
        {
            calls.Add(callBack);
        }
    }

    public void RemoveCalls(CallBack callBack)
    {
        calls.Remove(callBack);
    }

    /// <summary>
    /// Runs over a copy, so callbacks may append or remove while it runs.
    /// </summary>
    public void ExecuteCalls(params object[] args)
    {
        foreach (CallBack callBack in calls.ToArray())
        {
            callBack(args);
        }
    }
}
