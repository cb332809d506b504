/*
 * Base for one shop grant read from XML attributes. Weight is nullable, so a proxy property
 * carries it, and the ShouldSerialize method leaves out the weight attribute when no value is set.
 */
using System.Xml.Serialization;

public abstract class ShopTemplateAction
{
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("int_number")]
    public int IntervalNumber;
    [XmlIgnore]
    public float? Weight;
    [XmlAttribute("weight")]
    public float WeightXml { get { return Weight ?? 0; } set { Weight = value; } }
    public bool ShouldSerializeWeightXml() { return Weight.HasValue; }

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
