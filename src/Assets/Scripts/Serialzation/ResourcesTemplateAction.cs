/// <summary>
/// Action class to contain info about destroyed resource.
/// </summary>
public class ResourcesTemplateAction
{
    /// <summary>
    /// Max count of resource.
    /// </summary>
    public int count_max;
    /// <summary>
    /// Current count of resource.
    /// </summary>
    public int count;
    /// <summary>
    /// Creatte action from database file ResourcesTemplate.
    /// </summary>
    /// <param name="newCount">Count of resource</param>
    public ResourcesTemplateAction(int newCount)
    {
        // A new action starts full, with count equal to count_max.
        count_max = count = newCount;
    }
}
/// <summary>
/// Add item to sceen.
/// </summary>
public class ResourceAddItem
{
    public string name;
    public int count;
    public ResourceAddItem(string name, int count)
    {
        this.name = name;
        this.count = count;
    }
}
