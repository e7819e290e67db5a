/*
 * One key/value text row: GetKey returns Key, so TemplateDict indexes rows by Key, and BuildIni
 * fills Key and Value by reflection.
 */
using UnityEngine;
using Assets.Scripts.Launch.Template;
[System.Serializable]
public class TxtTemplate : ITemplate<string>
{
    [SerializeField]
    private string _Key;
    [SerializeField]
    private string _Value;

    public string Key
    {
        set { _Key = value; }
        get { return _Key; }
    }
    public string Value
    {
        set { _Value = value; }
        get { return _Value; }
    }

    public virtual string GetKey()
    {
        return this._Key;
    }
    public virtual void Init()
    {
    }
}
