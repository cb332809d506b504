/*
 * Loads resource templates from a Unity Resources text asset and finds them by name or by id.
 * Inside this class the field Resources hides UnityEngine's Resources class, so the loader names
 * it in full.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using Survival.Interface.Game;


[XmlType("resource_templates")]
public class ResourcesCollection
{
    [XmlElement("resource_template")]
    public ResourcesTemplate[] Resources;
    
    public static ResourcesCollection LoadFromTextAsset(string path)
    {
        TextAsset txt = UnityEngine.Resources.Load<TextAsset>(path);
        XmlSerializer ser = new XmlSerializer(typeof(ResourcesCollection), new XmlRootAttribute("resource_templates"));
        
        return ser.Deserialize(new StringReader(txt.text)) as ResourcesCollection;
    }

    public ResourcesTemplate GetResource(string ResourcesName)
    {
        // Returns the first resource whose name matches under culture-sensitive CompareTo, or null
        // when none does.
        return Array.Find(Resources, r => r.name.CompareTo(ResourcesName) == 0);
    }

    public ResourcesTemplate GetResource(int id)
    {
        return Array.Find(Resources, r => r.resource_id == id);
    }
        
    public bool IsResource(string ResourcesName)
    {
        return GetResource(ResourcesName) == null ? false : true;
    }

    public override string ToString()
    {
        string result = string.Empty;
        // Produces one line per resource, each ending in a newline, from each template's own
        // ToString.
        foreach (var resource in Resources)
        {
            result += resource.ToString() + "\n";
        }

        return result;
    }
}
