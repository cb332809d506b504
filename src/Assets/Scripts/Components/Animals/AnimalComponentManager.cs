/*
 * SetNPC and SetPet swap the controller component between NPCAnimalController and PetController
 * and retag the object. They also retarget AnimalsAutoTarget: a wild animal seeks the player and
 * pets, and a pet seeks animals. Both link the controller back to this manager.
 */
using System.Collections.Generic;
using UnityEngine;

// One dinosaur prefab serves as a wild animal and as the player's pet: this switches it between the two.
public class AnimalComponentManager : MonoBehaviour
{
    private static readonly string[] NPC_TARGETS = { "Player", "PlayerPet" };
    private static readonly string[] PET_TARGETS = { "Animals" };

    public AnimalsAutoTarget autoTarget;

    public NPCSound snd;

    public AnimalIndicators AnimalIndicators;

    public Transform SwimWaterLine;

    /// <summary>
    /// Includes inactive children and builds a new array on each read.
    /// </summary>
    public IEnumerable<Renderer> renderers
    {
        get
        {
            return base.GetComponentsInChildren<Renderer>(true);
        }
    }

    public void SetNPC()
    {
        base.gameObject.tag = "Animals";
        PetController pet = base.GetComponent<PetController>();
        if (pet != null)
        {
            // Removed at once, so the lookup that follows cannot return it.
            DestroyImmediate(pet);
        }
        AnimalController controller = base.GetComponent<AnimalController>();
        // An existing controller is kept; only when none is found is an NPCAnimalController added.
        if (controller == null)
        {
            controller = base.gameObject.AddComponent<NPCAnimalController>();
        }
        controller.componentManager = this;
        this.SetTargets(NPC_TARGETS);
    }

    // AnimalObject.Start then gives the pet its template; a pooled animal that has started (a wild one, dead and despawned) gets it here
    public PetController SetPet()
    {
        base.gameObject.tag = "PlayerPet";
        NPCAnimalController npc = base.GetComponent<NPCAnimalController>();
        if (npc != null)
        {
            DestroyImmediate(npc);
        }
        PetController pet = base.GetComponent<PetController>();
        if (pet == null)
        {
            pet = base.gameObject.AddComponent<PetController>();
        }
        pet.componentManager = this;
        AnimalObject animal = base.GetComponent<AnimalObject>();
        if (animal.template != null)
        {
            pet.SetTemplate(animal.template);
        }
        this.SetTargets(PET_TARGETS);
        return pet;
    }

    public void DecreaseCharacterControllerRadius(float value)
    {
        CharacterController cc = base.GetComponent<CharacterController>();
        if (cc != null)
        {
            // The radius is divided, so a value of 2 turns 1.0 into 0.5.
            cc.radius /= value;
        }
    }

    private void SetTargets(string[] targets)
    {
        this.autoTarget.Targets = targets;
        // Resources are cleared so that targets gathered under the old role are dropped.
        this.autoTarget.Resources.Clear();
    }
}
