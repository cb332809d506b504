using System.Xml.Serialization;

public abstract class ShopTemplateAction
{
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("int_number")]
    public int IntervalNumber;
    [XmlAttribute("weight")]
    public float? Weight;

    public bool Bonus;

    protected ShopTemplateAction()
    {
    }

    protected ShopTemplateAction(string name, bool bonus = false)
    {
        this.name = name;
        this.Bonus = bonus;
    }
}
