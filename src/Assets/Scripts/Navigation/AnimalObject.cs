/*
 * Links a spawned unique object to its animal AI. Start resolves the NPC template by typeId and
 * hands it to the AnimalController, or logs and deactivates the object for an unknown id. Spawning
 * and showing hide the animal when CheckOnBuilding reports true, and otherwise reset it to idle.
 * Despawning disables the collider, plays death, and deactivates the object after the template's
 * despawn_delay, or after 1 s with no template.
 */
using UnityEngine;

public class AnimalObject : UniqueObject
{
    public NPCTemplate template;

    private AnimalController animalController;

    public void Start()
    {
        this.template = ParseObjects.instance.npcs.GetTemplateById(this.typeId);
        if (this.template != null)
        {
            this.animalController = base.GetComponent<AnimalController>();
            this.animalController.SetTemplate(this.template);
        }
        else
        {
            MyDebug.LogError(typeId + " " + name);
            Despawn();
        }
    }

    public override void SpawnObject()
    {
        if (CheckOnBuilding())
        {
            Hide();
            return;
        }

        base.SpawnObject();
        this.SetCollider(true);
        // animalController is set only in Start, so before Start, or with no template, the idle
        // reset is skipped.
        if (this.animalController != null)
        {
            this.animalController.SetIdle();
        }
    }

    public override void Show()
    {
        if (CheckOnBuilding())
        {
            Hide();
            return;
        }

        base.Show();
        if (this.animalController != null)
        {
            this.animalController.SetIdle();
        }
    }

    public override void DespawnObject()
    {
        base.DespawnObject();
        this.SetCollider(false);
        if (this.animalController != null)
        {
            this.animalController.SetDie();
        }
        if (template != null)
            base.Invoke("Despawn", (float) this.template.properties.despawn_delay);
        else
            base.Invoke("Despawn", 1);
    }

    public override void DespawnObjectAfter(float time)
    {
        // CancelInvoke clears any pending Despawn, so the new delay replaces the template's
        // despawn_delay.
        CancelInvoke();
        base.Invoke("Despawn", time);
    }

    private void Despawn()
    {
        gameObject.SetActive(false);
    }
}
