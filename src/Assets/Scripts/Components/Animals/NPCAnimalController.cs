/*
 * Runs the per-physics-step AI for wild animals on top of AnimalController. FixedUpdate counts
 * down actionTime and asks UpdateInDanger for a target from autoTarget. With no target it picks
 * random idle, eat or wander actions. With a target it attacks when close, or chases or flees
 * depending on ai type, water abilities and whether the player is in or on water. Listeners added
 * in OnEnable and removed in OnDisable react to this animal being hit and to the player's death.
 * SpawnPoint is snapped to the NavMesh and is the centre for wandering and fleeing.
 */
using System;
using DG.Tweening;
using BelnoFen.Utility;
using UnityEngine;

public class NPCAnimalController : AnimalController
{
    public Vector3 SpawnPoint;

    [HideInInspector]
    public AnimalObject animalObject;

    /// <summary>
    /// True while UpdateInDanger found a target in the last step.
    /// </summary>
    private bool inDanger;

    /// <summary>
    /// Set once this animal is hit, which makes INDIFFERENT animals fight back. It is cleared on
    /// enable, on a new template and on player death.
    /// </summary>
    private bool inBattle;

    /// <summary>
    /// The previous step's inDanger, which lets WalkFromTarget tell the first fleeing step from an
    /// ongoing flight.
    /// </summary>
    private bool lastInDanger;

    private AttackAnimal _attackAnimal;

    /// <summary>
    /// Uses animalObject's ids, which OnEnable fills in, to look up this animal's entry through
    /// MyPlayer.
    /// </summary>
    public override void SetTemplate(NPCTemplate template)
    {
        base.SetTemplate(template);
        this.inBattle = false;
        this.lastInDanger = false;
        _attackAnimal = MyPlayer.instance.animals.GetAnimal(animalObject.uniqueId,animalObject.typeId);
        UpdateSpawnPoint();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        this.inBattle = false;
        this.lastInDanger = false;
        this.animalObject = base.GetComponent<AnimalObject>();
        // The template may not resolve yet here, in which case UpdateSpawnPoint returns and
        // SetTemplate sets the spawn point later.
        UpdateSpawnPoint();
        Events.instance.AddListener<EventPlayerDie>(ActionPlayerDie);
        Events.instance.AddListener<EventAttackUniqueObject>(AttackUniqueObjectListener);
    }
    
    public override void OnDisable()
    {
        base.OnDisable();
        Events.instance.RemoveListener<EventPlayerDie>(ActionPlayerDie);
        Events.instance.RemoveListener<EventAttackUniqueObject>(AttackUniqueObjectListener);
    }
    /// <summary>
    /// Plays the hit sound on the first hit, then with a 1 in 5 chance, since integer Range(0, 5)
    /// gives 0 to 4. Calm states are forced to idle, and actionTime is then overwritten with 0 so
    /// the next FixedUpdate can react at once.
    /// </summary>
    private void AttackUniqueObjectListener(EventAttackUniqueObject arg)
    {
        if (arg.u_obj.uniqueId == this.animalObject.uniqueId)
        {
            if (!this.inBattle || UnityEngine.Random.Range(0, 5) == 0)
            {
                this.componentManager.snd.GetDamage();
            }
            this.inBattle = true;
            if (this.state == AnimalController.AnimalState.EAT ||
                this.state == AnimalController.AnimalState.IDLE ||
                this.state == AnimalController.AnimalState.SLEEP ||
                this.state == AnimalController.AnimalState.WALK ||
                this.state == AnimalController.AnimalState.WALKING)
            {
                this.SetIdle();

                this.actionTime = 0f;
            }
        }
    }

    private void ActionPlayerDie(EventPlayerDie res)
    {
        this.inBattle = false;
        this.lastInDanger = false;
        this.inDanger = false;
    }

    /// <summary>
    /// Skipped once dead, and while the agent is disabled, as during a flight or a sinking body.
    /// Underwater animals keep running because their water chase turns the agent off on purpose.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.isDie)
        {
            return;
        }
        
        if (!this.navAget.enabled && !template.tame.canUnderwater)
        {
            return;
        }

        this.actionTime -= Time.deltaTime;
        this.UpdateInDanger();
        this.animator.inDanger = this.inDanger;
        if (!this.inDanger)
        {
            this.RandomAction();
        }
        else
        {
            // Squared distance against stoppingDistanceSqr; SHY and RUNAWAY animals never attack,
            // even in reach.
            dist = (TargetObject.transform.position - base.transform.position).sqrMagnitude;
            if ( dist <= stoppingDistanceSqr && this.template.ai.type != NPCAIEnum.SHY && this.template.ai.type != NPCAIEnum.RUNAWAY)
            {
                this.AttackTarget();
            }
            else
            {
                // A walking animal whose agent lost its path goes idle so a new move can be
                // chosen.
                if (this.state == AnimalController.AnimalState.WALKING && !this.navAget.hasPath)
                {
                    this.SetIdle();
                }
                else if (this.template.ai.type == NPCAIEnum.HOSTILE || this.template.ai.type == NPCAIEnum.GUARD || (this.template.ai.type == NPCAIEnum.INDIFFERENT && this.inBattle))
                {
                    // Against the player, underwater and swimming animals chase only while the
                    // player is in or on water, and retreat otherwise. Bottom dwellers chase in
                    // any case. Land animals retreat while the player is in or on water.
                    // Non-player targets are chased directly.
                    if (TargetObject.CompareTag("Player"))
                    {
                        if (template.tame.canUnderwater)
                        {
                            if (UserControlPerson.instance.m_Character.inWater || UserControlPerson.instance.m_Character.onWater)
                            {
                                WalkToTargetInWater();
                            }
                            else
                            {
                                this.WalkFromTarget(this.SpawnPoint, this.animalObject.uniqueId);
                            }
                        }
                        else if (template.tame.canSwim)
                        {
                            if (UserControlPerson.instance.m_Character.inWater || UserControlPerson.instance.m_Character.onWater)
                            {
                                
                                this.WalkToTarget(1f);
                            }
                            else
                            {
                                this.WalkFromTarget(this.SpawnPoint, this.animalObject.uniqueId);
                            }
                        }
                        else if (template.tame.canBottom)
                        {
                            this.WalkToTarget(1f);
                        }
                        else if (UserControlPerson.instance.m_Character.inWater || UserControlPerson.instance.m_Character.onWater)
                        {
                            this.WalkFromTarget(this.SpawnPoint, this.animalObject.uniqueId);
                        }
                        else
                        {
                            this.WalkToTarget(1f);
                        }
                    }
                    else
                    {
                        this.WalkToTarget(1f);
                    }
                }
                else
                {
                    // Any other ai type, such as SHY or RUNAWAY, flees to random points around
                    // SpawnPoint.
                    this.WalkFromTarget(this.SpawnPoint, this.animalObject.uniqueId);
                }
            }
        }
        this.lastInDanger = this.inDanger;
    }

    /// <summary>
    /// On the first step in danger it picks a fleeing point immediately. Afterwards it waits for
    /// actionTime to run out and for the current path to be within 1 unit of its end, so the
    /// destination is not rebuilt every step.
    /// </summary>
    public override void WalkFromTarget(Vector3 SpawnPoint, int uniqueId)
    {

        if (!this.lastInDanger)
        {
            this.componentManager.snd.SetRun(true);
            this.navAget.speed = (float)this.template.stats.run_speed;
            this.MoveToRandomPoint(SpawnPoint, uniqueId);
        }
        else
        {
            if (this.actionTime > 0f)
            {
                return;
            }
            if (this.state == AnimalController.AnimalState.WALK || (this.state == AnimalController.AnimalState.WALKING && this.navAget.remainingDistance > 1f))
            {
                return;
            }
            this.componentManager.snd.SetRun(true);
            this.navAget.speed = (float)this.template.stats.run_speed;
            this.MoveToRandomPoint(SpawnPoint, uniqueId);
        }
    }

    /// <summary>
    /// Waits while a path is pending, while more than stopDist remains to walk, or while the
    /// countdown is positive. Guards that cannot fly only idle instead of wandering.
    /// </summary>
    public void RandomAction()
    {
        if (this.state == AnimalController.AnimalState.WALK || (this.state == AnimalController.AnimalState.WALKING && (this.navAget.remainingDistance - stopDist > 0f)) || this.actionTime > 0f)
        {
            return;
        }
        if (this.template.ai.type == NPCAIEnum.GUARD && !template.tame.can_fly)
        {
            this.SetIdle();
        }
        else
        {
            this.SelectRandomAction();
        }
    }

    
    public virtual void SelectRandomAction()
    {
        // Integer Range(1, 4) gives 1, 2 or 3 with equal chance: idle, eat, or walk at walk speed
        // to a random point near SpawnPoint.
        switch (UnityEngine.Random.Range(1, 4))
        {
            case 1:
                this.SetIdle();
                break;
            case 2:
                this.SetEat();
                break;
            default:
                if (this.componentManager != null)
                    this.componentManager.snd.SetRun(false);
                this.navAget.speed = (float)this.template.stats.walk_speed;
                this.MoveToRandomPoint(this.SpawnPoint, this.animalObject.uniqueId);
                break;
        }
    }

    public override bool SetAttack()
    {
        if (!base.SetAttack())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Damage goes through MyPlayer only for Player and PlayerPet targets; other tags get just the
    /// animation reset.
    /// </summary>
    public override void OnAttack()
    {
        base.OnAttack();
        if (TargetObject.CompareTag("Player"))
        {
            MyPlayer.instance.PlayerAttacked(this.animalObject, this.template.stats.attack);
        }
        else if (TargetObject.CompareTag("PlayerPet"))
        {
            MyPlayer.instance.pet.Attacked(this.animalObject, this.template.stats.attack);
        }
    }

    public override void SetDie()
    {
        base.SetDie();
    }
    
    /// <summary>
    /// In a menu or tutorial, and for INDIFFERENT animals not yet in battle, it reports no danger.
    /// Otherwise TargetObject is overwritten with the nearest autoTarget candidate, which may be
    /// null.
    /// </summary>
    private void UpdateInDanger()
    {
        if (MyPlayer.instance.inMenu || MyPlayer.instance.tutorial.isEnable)
        {
            this.inDanger = false;
            return;
        }
        if (this.template != null && this.template.ai.type == NPCAIEnum.INDIFFERENT && !this.inBattle)
        {
            this.inDanger = false;
            return;
        }
        if (this.componentManager.autoTarget != null)
        {
            this.TargetObject = this.componentManager.autoTarget.GetTaret();
        }
        this.inDanger = (this.TargetObject != null);

        UpdateTargetRadius();
    }


    /// <summary>
    /// Refreshes the animal entry and passes the player distance, state, ai type and max_hp to the
    /// indicators; it does nothing without them.
    /// </summary>
    public void UpdateDinoIndicators(Vector3 playerPosition)
    {
        if(this.componentManager.AnimalIndicators == null)
        {
            return;
        }
        _attackAnimal = MyPlayer.instance.animals.GetAnimal(animalObject.uniqueId, animalObject.typeId);
        this.componentManager.AnimalIndicators.SetIndicatorState(Vector3.Distance(playerPosition, base.transform.position),
            this.state, this.template.ai.type, this.animalObject,this.template.stats.max_hp);
    }

    /// <summary>
    /// Snaps SpawnPoint to the nearest NavMesh point within spawn_radius of the current position;
    /// it is left unchanged when none is found.
    /// </summary>
    private void UpdateSpawnPoint()
    {
        if (template == null)
        {
            return;
        }
        if (UnityEngine.AI.NavMesh.SamplePosition(thisTrans.position, out var navMeshHit,(float) template.properties.spawn_radius,UnityEngine.AI.NavMesh.AllAreas ))
        {
            SpawnPoint = navMeshHit.position;
        }
    }
}
