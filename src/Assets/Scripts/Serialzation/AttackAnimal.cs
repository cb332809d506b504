public class AttackAnimal
{
    public int uniqueId;
    public NPCTemplate template;
    public float hp;
    // arrows stuck in the animal, given back when it is killed
    public RouletteAwards items = new RouletteAwards();

    public AttackAnimal(int uniqueId, NPCTemplate template)
    {
        this.uniqueId = uniqueId;
        this.template = template;
        hp = template.stats.max_hp;
    }
}
