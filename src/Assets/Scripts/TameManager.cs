/*
 * Owns the single active pet object. On the tame event it returns any old pet to the pool. If the
 * player has a pet, it takes a pooled instance by template name, restores the saved pose, parents
 * it here and links the controller to the player. The attack button and PetDie act on the same
 * cached references.
 */
using DG.Tweening;
using UnityEngine;

public class TameManager : MonoBehaviour
{
    public Transform Player;
    [HideInInspector]
    public GameObject Pet;
    [HideInInspector]
    public PetController petController;

    #region Unity methods
    private void Awake()
    {
        Events.instance.AddListener<EventTameNewPet>(TameNewPetListener);
    }

    void OnDestroy()
    {
        Events.instance.RemoveListener<EventTameNewPet>(TameNewPetListener);
    }
    #endregion

    #region Custom methods
    private void TameNewPetListener(EventTameNewPet arg)
    {
        if (Pet != null)
        {
            PullObjects.Return(Pet, true);
            Pet = null;
            petController = null;
        }
       
        // A pet id of 0 means no pet, leaving both references null.
        if (MyPlayer.instance.pet.id == 0)
            return;

        Pet = PullObjects.Get(MyPlayer.instance.pet.template.name);
        Pet.transform.position = MyPlayer.instance.pet.position;
        Pet.transform.rotation = MyPlayer.instance.pet.rotation;
        Pet.transform.parent = transform;
        petController = Pet.GetComponent<AnimalComponentManager>().SetPet();



        petController.player = Player;
        petController.UpdateColor();
        Pet.SetActive(true);        
    }

    public void AttackButtonClick()
    {
        if (petController.componentManager.snd != null)
            petController.componentManager.snd.Attack();

        // Blocks pet input until FixedUpdate clears isBusy.
        petController.isBusy = true;
        petController.animator.SetAttack();
        petController.animator.UpdateAnimator();
    }

    public void PetDie()
    {
        if (Pet != null)
        {
            PullObjects.Return(Pet, true);
        }

        Pet = null;
        petController = null;
    }
    #endregion
}
