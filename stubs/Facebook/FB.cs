// Stand-in for the Facebook SDK (Facebook.Unity): FB.Init initialises at once and calls back.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static void Init(InitDelegate onInitComplete = null)
        {
            Debug.Log("FB: initialised");
            onInitComplete?.Invoke();
        }
    }
}
