/*
 * Picks a random action for a flying NPC animal: idle, eat, enable flight, or walk to a random
 * point near its spawn.
 */
using UnityEngine;

public class NPCFlyAnimalController : NPCAnimalController
{
    private void SetFly()
    {
        GetComponent<AnimalFlying>().enabled = true;
    }

    public override void SelectRandomAction()
    {
        // Integer Random.Range excludes 5, so the value 4 reaches the default walk.
        switch (Random.Range(1, 5))
        {
            case 1: SetIdle(); break;
            case 2: SetEat(); break;
            case 3: SetFly(); break;
            default:
                if (componentManager != null)
                    componentManager.snd.SetRun(false);
                navAget.speed = template.stats.walk_speed;
                MoveToRandomPoint(SpawnPoint, animalObject.uniqueId);
                break;
        }
    }
}
