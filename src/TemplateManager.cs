/*
 * Static registry of loaded tables keyed by their runtime type. Init ensures one TemplateLoader
 * object, queues the SpinnerProperty table and starts loading. The loader fills TemplateDataDic,
 * and OnCompleted destroys the loader object before calling the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiteTo.Dralatra.Templates;

public class TemplateManager
{
    private static Dictionary<Type, System.Object> templateDataDic = new Dictionary<Type, object>();
    public static Dictionary<Type, System.Object> TemplateDataDic
    {
        get { return templateDataDic; }
    }

    static Action completeCallback = null;

    private static TemplateLoader loader;

    public static void Init(Action callback = null)
    {
        completeCallback = callback;
        // Unity treats a destroyed object as null in this check, so an Init after OnCompleted
        // creates a fresh loader.
        if (TemplateManager.loader == null)
        {
            var go = new GameObject("TemplateLoader");
            loader = go.AddComponent<TemplateLoader>();
        }

        loader.AddData("SpinnerProperty");

        loader.StartLoadResourceScriptObjects(OnCompleted);
    }

    private static void OnCompleted()
    {
        if (loader != null)
            UnityEngine.Object.Destroy(loader.gameObject);
        if (completeCallback != null)
            completeCallback();
    }

    /// <summary>
    /// 获取某个数据行表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T GetTemplateData<T>() where T : TemplateData
    {
        // Matches the exact type only: GetTemplateData<SpinnerPropertyData>() works, while asking
        // for a base type returns null.
        if (templateDataDic.ContainsKey(typeof(T)))
        {
            return (T)templateDataDic[typeof(T)];
        }
        return null;
    }

}
