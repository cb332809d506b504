/*
 * The caller passes distance and state. The whole indicator is hidden when the animal is far or
 * dead; otherwise the HP bar is filled from the player's record of that animal.
 */
using UnityEngine;
using UnityEngine.UI;

// Marks over a wild animal: its HP, whether it attacks, whether it sleeps; shown only near the player.
public class AnimalIndicators : MonoBehaviour
{
    private const float SHOW_DISTANCE = 30f;

    public Image imgHP;
    public GameObject hostile;
    public GameObject sleep;

    public void SetIndicatorState(float distance, AnimalController.AnimalState state, NPCAIEnum aiType, AnimalObject animalObject, int maxHp)
    {
        bool show = distance < SHOW_DISTANCE && state != AnimalController.AnimalState.DIE;
        base.gameObject.SetActive(show);
        if (!show)
        {
            return;
        }
        AttackAnimal animal = MyPlayer.instance.animals.GetAnimal(animalObject.uniqueId, animalObject.typeId);
        // With no record, or a maxHp of 0, the bar shows full.
        this.imgHP.fillAmount = (animal != null && maxHp > 0) ? animal.hp / maxHp : 1f;
        // Hostile types always show the mark; others show it only while attacking.
        this.hostile.SetActive(aiType == NPCAIEnum.HOSTILE || state == AnimalController.AnimalState.ATTACK_TARGET);
        this.sleep.SetActive(state == AnimalController.AnimalState.SLEEP);
    }
}
