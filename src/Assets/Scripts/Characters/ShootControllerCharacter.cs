/*
 * Receives animation events on the character's animator object and forwards them to the movement
 * controller, the equipment manager, the shot controller and the interaction panel. Attack start
 * also rescales the animation speed so the upcoming clip lasts no longer than the matching speed
 * stat allows; which stat applies depends on which animator layer is entering an attack or action
 * state.
 */
using UnityEngine;

public class ShootControllerCharacter : MonoBehaviour
{
    public EquipmentManager equipmentManager;

    public ThirdPersonCharacter thirdPersonCharacter;

    /// <summary>
    /// The values double as animator layer indices: NONE is layer 0, ATTACK 1, TAKE_RESOURCE 2 and
    /// SHOOT 3.
    /// </summary>
    private enum EnumAnimationLayer
    {
        NONE,
        ATTACK,
        TAKE_RESOURCE,
        SHOOT
    }

    #region Events

    public void OnAnimatorMove()
    {
        thirdPersonCharacter.OnAnimatorMove();
    }

    #region Switch Weapon

    public void SwitchWeaponEvent()
    {
        this.equipmentManager.SwitchWeaponEvent();
    }

    public void SwitchWeaponEnd()
    {
        this.equipmentManager.SwitchWeaponEnd();
    }

    #endregion
    #region Attack

    public void ShootStart()
    {
        ShootController.instance.ShootStart();
    }

    public void ShootEvent()
    {
        ShootController.instance.ShootEvent();

        UserControlPerson.instance.m_Character.SetAttackDistanceFalse();
    }

    #endregion
    #region Player Action

    public void PlayerActionStart()
    {
    }

    public void PlayerActionActionEvent()
    {
        SceneController.instance.panelInteraction.ActionEvent();

        UserControlPerson.instance.m_Character.SetAttackAnimFalse();
    }

    #endregion
    #region Player Attack

    public void OnAttackStart()
    {
        this.thirdPersonCharacter.isAttack = true;

        CorrectionAnimationSpeed();

        SceneController.instance.panelInteraction.ActionStart();
    }
    public void OnAttackEnd()
    {
        this.thirdPersonCharacter.isAttack = false;

        UserControlPerson.instance.m_Character.ActionButtonClickFalse();
    }

    public void CorrectionAnimationSpeed()
    {
        EnumAnimationLayer animationLayer = this.GetAnimationAction();
        AnimatorClipInfo[] clipInfo = this.thirdPersonCharacter.m_Animator.GetNextAnimatorClipInfo((int)animationLayer);

        float stat;
        if (animationLayer == EnumAnimationLayer.TAKE_RESOURCE)
        {
            stat = ParseObjects.instance.defaultValue.RESOURCE_COLLECT_SPEED;
        }
        else if (animationLayer == EnumAnimationLayer.SHOOT)
        {
            stat = MyPlayer.instance.GetShootingWeaponStat(StatEnum.ATTACK_SPEED);
        }
        else if (MyPlayer.instance.actionType == EnumInteractionAction.ANIMAL_ATTACK ||
            MyPlayer.instance.actionType == EnumInteractionAction.RESOURCE_ATTACK_OTHER)
        {
            stat = MyPlayer.instance.stats.GetStatValue(StatEnum.ATTACK_SPEED);
        }
        else
        {
            stat = ParseObjects.instance.defaultValue.RESOURCE_COLLECT_SPEED;
        }

        // Divides the stat by 1000 so it can be compared with the clip length in seconds. Example:
        // a 1.2 s clip with a stat of 600 gives 0.6, so speed = 1.2 / 0.6 = 2 and the clip plays
        // in 0.6 s; a 0.5 s clip stays at speed 1 because it already fits.
        stat /= 1000.0f;

        // With no transition pending, the clip list is empty and a length of 1 is assumed.
        float animationSpeed = (clipInfo.Length > 0) ? clipInfo[0].clip.length : 1f;

        float speed = (animationSpeed > stat) ? animationSpeed / stat : 1f;

        this.thirdPersonCharacter.SetStateSpeed(speed);
    }

    /// <summary>
    /// Reads the state each layer is transitioning into, checking in the order attack, take
    /// resource, shoot; the first match wins, and NONE (layer 0) is returned when nothing matches.
    /// </summary>
    private EnumAnimationLayer GetAnimationAction()
    {
        if(this.thirdPersonCharacter.m_Animator.GetNextAnimatorStateInfo((int)EnumAnimationLayer.ATTACK).IsName("Attack"))
        {
            return EnumAnimationLayer.ATTACK;
        }
        else if(this.thirdPersonCharacter.m_Animator.GetNextAnimatorStateInfo((int)EnumAnimationLayer.TAKE_RESOURCE).IsName("Action"))
        {
            return EnumAnimationLayer.TAKE_RESOURCE;
        }
        else if(this.thirdPersonCharacter.m_Animator.GetNextAnimatorStateInfo((int)EnumAnimationLayer.SHOOT).IsName("Attack"))
        {
            return EnumAnimationLayer.SHOOT;
        }
        return EnumAnimationLayer.NONE;
    }

    #endregion

    #endregion
}
