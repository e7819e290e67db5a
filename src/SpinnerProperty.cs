/*
 * XML-mapped spinner config in which each <Spinner> element carries Index, UnlockLevel and
 * UnLockCoin attributes and a <Levels> list of <Level> elements. XmlSerializer goes through the
 * public properties while Unity serializes the SerializeField backing fields, so both see the same
 * values. Index is the key that TemplateDict indexes rows by.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Assets.Scripts.Launch.Template;

[System.Serializable]
[XmlType(TypeName = "Spinner")]
public class SpinnerProperty : ITemplate<int>
{
    [SerializeField]
    private int _Index;
    [SerializeField]
    private int _UnlockLevel;
    [SerializeField]
    private int _UnLockCoin;

    [SerializeField]
    private List<Levels> _Levels;

    [XmlAttribute("Index")]
    public int Index
    {
        set { _Index = value; }
        get { return _Index; }
    }

    [XmlAttribute("UnlockLevel")]
    public int UnlockLevel
    {
        set { _UnlockLevel = value; }
        get { return _UnlockLevel; }
    }

    /// <summary>
    /// Note the capital L here, unlike in UnlockLevel; XML attribute names match case-sensitively.
    /// </summary>
    [XmlAttribute("UnLockCoin")]
    public int UnLockCoin
    {
        set { _UnLockCoin = value; }
        get { return _UnLockCoin; }
    }

    /// <summary>
    /// Read as &lt;Levels&gt;&lt;Level .../&gt;&lt;/Levels&gt;, where the item name comes from the
    /// Level XmlType on the Levels class.
    /// </summary>
    [XmlArray("Levels")]
    public List<Levels> Levels
    {
        set { _Levels = value; }
        get { return _Levels; }
    }

    /// <summary>
    /// Rows with a repeated Index are dropped by TemplateDict with a warning.
    /// </summary>
    public int GetKey()
    {
        return Index;
    }

    public void Init()
    {

    }

}

/// <summary>
/// One upgrade level of a spinner, read from the attributes of a &lt;Level&gt; element.
/// </summary>
[System.Serializable]
[XmlType(TypeName = "Level")]
public class Levels
{

    [SerializeField]
    private int _value;
    [SerializeField]
    private int _speed;
    [SerializeField]
    private int _speedIncrease;
    [SerializeField]
    private int _resistance;
    [SerializeField]
    private int _resistanceIncrease;
    /// <summary>
    /// The coin rate pair are the only float fields; a fractional value in any other attribute
    /// fails deserialization.
    /// </summary>
    [SerializeField]
    private float _coinRate;
    [SerializeField]
    private float _coinRateIncrease;
    [SerializeField]
    private int _cost;

    [XmlAttribute("value")]
    public int value
    {
        set { _value = value; }
        get { return _value; }
    }

    [XmlAttribute("speed")]
    public int speed
    {
        set { _speed = value; }
        get { return _speed; }
    }

    [XmlAttribute("speedIncrease")]
    public int speedIncrease
    {
        set { _speedIncrease = value; }
        get { return _speedIncrease; }
    }

    [XmlAttribute("resistance")]
    public int resistance
    {
        set { _resistance = value; }
        get { return _resistance; }
    }

    [XmlAttribute("resistanceIncrease")]
    public int resistanceIncrease
    {
        set { _resistanceIncrease = value; }
        get { return _resistanceIncrease; }
    }

    [XmlAttribute("coinRate")]
    public float coinRate
    {
        set { _coinRate = value; }
        get { return _coinRate; }
    }

    [XmlAttribute("coinRateIncrease")]
    public float coinRateIncrease
    {
        set { _coinRateIncrease = value; }
        get { return _coinRateIncrease; }
    }

    [XmlAttribute("cost")]
    public int cost
    {
        set { _cost = value; }
        get { return _cost; }
    }
}

/// <summary>
/// The table type for spinner rows; once loaded,
/// TemplateManager.GetTemplateData&lt;SpinnerPropertyData&gt;() finds it.
/// </summary>
public class SpinnerPropertyData : TemplateDict<int, SpinnerProperty>
{

}
