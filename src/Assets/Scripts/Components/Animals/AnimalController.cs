/*
 * Drives one animal's movement and behaviour state on a NavMeshAgent. The state setters (idle,
 * eat, sleep, find target, attack, die) each record an AnimalState, set a countdown in actionTime,
 * clear the agent's path and push the matching animation. Movement requests go through MoveToPoint
 * or MoveToRandomPoint, which build a path with GetDestination limited to the NavMesh areas the
 * template allows. SetDestination then stores it and enters WALK, and FadeEnd later applies it to
 * the agent. Water chases skip the agent and tween position with DOTween; their per-frame rotation
 * subscription lives in _disposable, which idle, death and disable clear. actionTime is counted
 * down outside this class, as in NPCAnimalController.FixedUpdate.
 */
using System;
using DG.Tweening;
using BelnoFen.Utility;
using UnityEngine;
using UnityEngine.AI;
using UniRx;

public class AnimalController : MonoBehaviour
{
    public AnimalComponentManager componentManager;

    /// <summary>
    /// Current chase or attack target; CheckCanAttack returns false while it is null.
    /// </summary>
    public Transform TargetObject;

    private NPCTemplate _template;

    private NavMeshAgent _navAget;

    private AnimalAnimator _animator;

    protected Transform thisTrans;

    /// <summary>
    /// WALK means a path is stored but not yet handed to the agent; WALKING means the agent is
    /// following it.
    /// </summary>
    protected AnimalController.AnimalState state;

    protected float dist;

    /// <summary>
    /// Stopping distance last given to the agent: 0 for random wandering, STOPPING_DISTANCE +
    /// TARGET_RADIUS when approaching a point. RandomAction subtracts it from remainingDistance to
    /// judge arrival.
    /// </summary>
    protected float stopDist;

    /// <summary>
    /// Seconds until the next action may start; movement and attack calls return early while it is
    /// still positive.
    /// </summary>
    protected float actionTime = 1f;

    /// <summary>
    /// Path built by SetDestination and applied to the agent later by SetPath.
    /// </summary>
    protected NavMeshPath path;

    /// <summary>
    /// Set from the animator's clip length in OnAttackStart, and used as the base of
    /// GetAttackDelay.
    /// </summary>
    public float ATTACK_SPEED;

    public float SPEED_WALK;

    public float SPEED_RUN;

    public float STOPPING_DISTANCE;

    /// <summary>
    /// The target's own stopping distance when the target is an AnimalObject, otherwise 0, so
    /// larger animals are engaged from farther away.
    /// </summary>
    public float TARGET_RADIUS;

    public bool isDie;

    /// <summary>
    /// Largest absolute facing angle, in degrees, at which AttackTarget may start an attack.
    /// </summary>
    private float _attackAngle;

    /// <summary>
    /// Holds the per-frame rotation subscription from WalkToTargetInWater; clearing it stops that
    /// rotation.
    /// </summary>
    private CompositeDisposable _disposable = new CompositeDisposable();

    /// <summary>
    /// Resolved lazily from the AnimalObject's typeId through ParseObjects. It stays null when
    /// there is no AnimalObject or the lookup fails, and the lookup is retried on the next read.
    /// </summary>
    protected NPCTemplate template
    {
        get
        {
            if (this._template == null)
            {
                AnimalObject component = base.GetComponent<AnimalObject>();
                if (component != null)
                {
                    this._template = ParseObjects.instance.npcs.GetTemplateById(component.typeId);
                }
            }
            return this._template;
        }
        set
        {
            this._template = value;
        }
    }

    protected NavMeshAgent navAget
    {
        get
        {
            if (this._navAget == null)
            {
                this._navAget = base.GetComponent<NavMeshAgent>();
            }
            return this._navAget;
        }
    }

    [HideInInspector]
    public AnimalAnimator animator
    {
        get
        {
            if (this._animator == null)
            {
                this._animator = base.GetComponent<AnimalAnimator>();
            }
            return this._animator;
        }
    }

    /// <summary>
    /// Sum of squares, not the square of the sum: STOPPING_DISTANCE 3 and TARGET_RADIUS 4 give 9 +
    /// 16 = 25, a reach of 5 rather than 7. NPCAnimalController.FixedUpdate compares it with a
    /// squared distance.
    /// </summary>
    public float stoppingDistanceSqr
    {
        get
        {
            return this.STOPPING_DISTANCE * this.STOPPING_DISTANCE + this.TARGET_RADIUS * this.TARGET_RADIUS;
        }
    }

    /// <summary>
    /// Copies the template's stopping distance and speeds; danger_distance becomes the radius of
    /// the autoTarget trigger sphere. The template must not be null.
    /// </summary>
    public virtual void SetTemplate(NPCTemplate template)
    {
        this.template = template;
        this.STOPPING_DISTANCE = template.properties.stopping_distance;
        if (this.componentManager != null)
            this.componentManager.autoTarget.SetRadius(template.properties.danger_distance);
        this.SPEED_WALK = template.stats.walk_speed;
        this.SPEED_RUN = template.stats.run_speed;
    }

    public virtual void OnEnable()
    {
        this.isDie = false;
        // thisTrans is read by GetDestination and GetRandomDestination, so it must be cached
        // before any movement call.
        this.thisTrans = base.transform;
    }

    public virtual void OnDisable()
    {
        _disposable.Clear();
    }

    /// <summary>
    /// Throttled by actionTime: each run resets it to 1, so the chase path is rebuilt at most once
    /// per second of countdown. The agent is re-enabled here because a water chase may have
    /// switched it off.
    /// </summary>
    protected virtual void WalkToTarget(float mulSpeed = 1f)
    {
        if (this.actionTime > 0f)
        {
            return;
        }
        this.actionTime = 1f;
        this.navAget.enabled = true;
        this.componentManager.snd.SetRun(true);
        this.navAget.speed = this.template.stats.run_speed * mulSpeed;
        this.MoveToPoint(this.TargetObject.transform.position);
    }

    /// <summary>
    /// Within STOPPING_DISTANCE it stops the tween and rotation and goes idle. Otherwise, each time
    /// actionTime runs out, it replaces the previous tween with a linear move lasting distance /
    /// run_speed seconds. For example, 20 units at run_speed 5 gives a 4 s tween. The target
    /// position is a snapshot, so the aim is refreshed only about once per second. The agent is
    /// disabled so it does not fight the tween.
    /// </summary>
    protected virtual void WalkToTargetInWater()
    {
        float distance = Vector3.Distance(this.TargetObject.position, base.transform.position);
        if (distance < this.STOPPING_DISTANCE)
        {
            _disposable.Clear();
            base.transform.DOKill();
            this.SetIdle();
        }
        else
        {
            
            if (this.actionTime > 0f)
            {
                return;
            }
            
            _disposable.Clear();
            base.transform.DOKill();
            this.actionTime = 1f;
            this.navAget.enabled = false;
            this.componentManager.snd.SetRun(true);
            
            base.transform.DOMove(TargetObject.position, distance / template.stats.run_speed).SetEase(Ease.Linear).Play();

            // The look direction is fixed for this leg; Slerp with t = deltaTime eases toward it
            // over several frames rather than snapping.
            var look = Quaternion.LookRotation(TargetObject.position - base.transform.position);

            Observable.EveryUpdate()
                .Subscribe(_ => {
                    
                    transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime);
                    
                })
                .AddTo(_disposable);
            
        }
    }

    /// <summary>
    /// Runs to a random point around SpawnPoint with no actionTime check; NPCAnimalController
    /// overrides it to add one.
    /// </summary>
    public virtual void WalkFromTarget(Vector3 SpawnPoint, int uniqueId)
    {
        this.componentManager.snd.SetRun(true);
        this.navAget.speed = (float)this.template.stats.run_speed;
        this.MoveToRandomPoint(SpawnPoint, uniqueId);
    }

    /// <summary>
    /// Uses the absolute value of MyUtils.AngleAroundAxisZ between forward and the direction to the
    /// target. Inside _attackAngle it attacks only once actionTime is below zero. Otherwise it
    /// pauses tweens and turns toward the target over angle / 30 seconds, so 90 degrees takes 3 s,
    /// about 30 degrees per second.
    /// </summary>
    public void AttackTarget()
    {
        float angle = BelnoFen.Utility.MyUtils.AngleAroundAxisZ(base.transform.forward, this.TargetObject.transform.position - base.transform.position);
        angle = Mathf.Abs(angle);

        if (_template.tame.canUnderwater)
        {
            _attackAngle = 30;
        }
        else
        {
            _attackAngle = 30;
        }
        
        if (angle < this._attackAngle)
        {
            if (this.actionTime < 0f)
            {
                this.SetAttack();
            }
        }
        else
        {
            Vector3 targetPos = this.TargetObject.transform.position;
            // The look point is flattened to the animal's own height so the turn stays horizontal.
            targetPos.y = base.transform.position.y;
            base.transform.DOPause();
            base.transform.DOLookAt(targetPos, angle / 30f);
            
        }
    }

    /// <summary>
    /// A stopping distance of 0 makes the agent go all the way to the random point.
    /// </summary>
    public void MoveToRandomPoint(Vector3 SpawnPoint, int uniqueId)
    {
        this.navAget.stoppingDistance = this.stopDist = 0f;
        this.SetDestination(this.GetRandomDestination(SpawnPoint, uniqueId));
    }

    /// <summary>
    /// Stops at the combined reach of this animal and its target, matching the radius
    /// GetDestination uses to skip moving.
    /// </summary>
    public void MoveToPoint(Vector3 targetPos)
    {
        this.navAget.stoppingDistance = this.stopDist = this.STOPPING_DISTANCE + this.TARGET_RADIUS;
        this.SetDestination(this.GetDestination(targetPos));
    }

    /// <summary>
    /// A null path or an agent off the NavMesh falls back to idle. While already WALKING, the new
    /// path is applied at once. From any other state it enters WALK and starts the walk animation,
    /// and FadeEnd applies the path later.
    /// </summary>
    public void SetDestination(NavMeshPath newPath)
    {
        if (!this.navAget.isOnNavMesh || newPath == null)
        {
            this.SetIdle();
            return;
        }
        this.path = newPath;
        if (this.state == AnimalController.AnimalState.WALKING)
        {
            this.SetPath();
        }
        else
        {
            this.state = AnimalController.AnimalState.WALK;
            this.animator.SetWalk();
            this.animator.UpdateAnimator();
        }
    }

    public void SetSleep()
    {
        this.componentManager.snd.SetMove(false);
        this.state = AnimalController.AnimalState.SLEEP;
        // The integer Range overload excludes the maximum, so the rest lasts 5 to 9 whole seconds.
        this.actionTime = UnityEngine.Random.Range(5, 10);
        this.ResetPath();
        this.animator.SetSleep();
        this.animator.UpdateAnimator();
    }

    public void SetEat()
    {
        if (this.componentManager != null)
            this.componentManager.snd.SetMove(false);
        this.state = AnimalController.AnimalState.EAT;
        // Eats for 5 to 9 whole seconds, with the agent's path cleared so it stands still.
        this.actionTime = UnityEngine.Random.Range(5, 10);
        this.ResetPath();
        this.animator.SetEat();
        this.animator.UpdateAnimator();
    }

    public void SetFindTarget()
    {
        if (this.componentManager.snd != null)
        {
            this.componentManager.snd.FindTarget();
            this.componentManager.snd.SetMove(false);
        }
        this.state = AnimalController.AnimalState.FIND_TARGET;
        // Looks around for 3 or 4 seconds.
        this.actionTime = UnityEngine.Random.Range(3, 5);
        this.ResetPath();
        this.animator.SetFindTarget();
        this.animator.UpdateAnimator();
    }

    /// <summary>
    /// Returns false without changing state when line of sight is blocked. The attack cooldown is
    /// set later, by OnAttackStart, rather than here.
    /// </summary>
    public virtual bool SetAttack()
    {
        if (!this.CheckCanAttack())
        {
            return false;
        }
        this.state = AnimalController.AnimalState.ATTACK_TARGET;
        this.ResetPath();
        this.animator.SetAttack();
        this.animator.UpdateAnimator();
        return true;
    }

    public virtual void OnAttackStart()
    {
        this.ATTACK_SPEED = this.animator.GetClipLenght();
        // The cooldown starts when the attack starts, so the next attack is spaced by the clip
        // length plus the configured delay.
        this.actionTime = this.GetAttackDelay();
        if (this.componentManager.snd != null)
        {
            this.componentManager.snd.Attack();
            this.componentManager.snd.SetMove(false);
        }
    }

    /// <summary>
    /// Switches back to the idle animation only; state stays ATTACK_TARGET until another setter
    /// changes it.
    /// </summary>
    public virtual void OnAttack()
    {
        if (this.isDie)
        {
            return;
        }
        this.animator.SetIdle();
        this.animator.UpdateAnimator();
    }

    /// <summary>
    /// Underwater animals skip the ray test. Otherwise a ray runs between points raised half of
    /// STOPPING_DISTANCE along each object's up axis; with STOPPING_DISTANCE 2, both ends are
    /// lifted 1 unit. Any hit tagged other than Player, Water or the target's own tag blocks the
    /// attack.
    /// </summary>
    public bool CheckCanAttack()
    {
        if (this.TargetObject == null)
        {
            return false;
        }
        
        if (template.tame.canUnderwater)
        {
            return true;
        }

        Vector3 origin = base.transform.position + base.transform.up * this.STOPPING_DISTANCE / 2f;
        Vector3 target = this.TargetObject.transform.position + this.TargetObject.transform.up * this.STOPPING_DISTANCE / 2f;
        float maxDistance = Vector3.Distance(origin, target);
        // The target becomes a direction vector, and maxDistance limits the ray to the gap between
        // the two points.
        target -= origin;
        RaycastHit[] hits = Physics.RaycastAll(origin, target, maxDistance);
        foreach (var raycastHit in hits)
        {
            if (!raycastHit.collider.CompareTag("Player") && !raycastHit.collider.CompareTag(this.TargetObject.tag) && !raycastHit.collider.CompareTag("Water"))
            {
                return false;
            }
        }
        
        return true;
    }

    public void SetIdle()
    {
        if (this.componentManager != null)
        {
            if (this.componentManager.snd != null)
            {
                this.componentManager.snd.Stand();
                this.componentManager.snd.SetMove(false);
            }
        }
        this.state = AnimalController.AnimalState.IDLE;
        
        // Swimming and underwater animals idle for only 0.1 s, with their water tween and rotation
        // cleared and the agent back on. This lets their chase logic resume almost immediately.
        // Land animals idle for 5 to 9 seconds.
        if (_template.tame.canUnderwater || _template.tame.canSwim)
        {
            transform.DOKill();
            _disposable.Clear();
            actionTime = 0.1f;
            this.navAget.enabled = true;
            

        }
        else
        {
            this.actionTime = UnityEngine.Random.Range(5, 10);
        }
        
        this.ResetPath();
        this.animator.SetIdle();
        this.animator.UpdateAnimator();
    }

    /// <summary>
    /// isDie stops NPCAnimalController.FixedUpdate and OnAttack from acting again. Tweens are
    /// paused and the rotation subscription cleared before the death animation starts.
    /// </summary>
    public virtual void SetDie()
    {
        if (this.componentManager.snd != null)
        {
            this.componentManager.snd.Death();
            this.componentManager.snd.SetMove(false);
        }
        this.isDie = true;
        this.state = AnimalController.AnimalState.DIE;
        this.transform.DOPause();
        _disposable.Clear();
        this.ResetPath();
        this.animator.SetDie();
        this.animator.UpdateAnimator();
        // Swimming and underwater bodies sink 50 units over 5 s after a 2 s delay. The agent is
        // disabled first so it does not hold the body on the NavMesh.
        if (template.tame.canUnderwater || template.tame.canSwim)
        {
            this.navAget.enabled = false;
            this.transform.DOMoveY(transform.position.y - 50, 5f).SetDelay(2).SetEase(Ease.Linear).Play();
        }
    }


    /// <summary>
    /// Promotes WALK to WALKING and hands the stored path to the agent; in any other state it does
    /// nothing.
    /// </summary>
    public void FadeEnd()
    {
        if (this.state == AnimalController.AnimalState.WALK)
        {
            this.state = AnimalController.AnimalState.WALKING;
            this.SetPath();
        }
    }

    public void PlayWingSND()
    {
        if (this.componentManager.snd != null)
        {
            this.componentManager.snd.Wings();
        }
    }

    /// <summary>
    /// TARGET_RADIUS depends on the target, so it is refreshed together with it.
    /// </summary>
    public void SetTarget(Transform targ)
    {
        this.TargetObject = targ;
        this.UpdateTargetRadius();
    }

    /// <summary>
    /// Targets without an AnimalObject, such as the player, get a radius of 0.
    /// </summary>
    public void UpdateTargetRadius()
    {
        this.TARGET_RADIUS = 0f;
        if (this.TargetObject != null)
        {
            AnimalObject component = this.TargetObject.GetComponent<AnimalObject>();
            if ((bool)component)
            {
                this.TARGET_RADIUS = component.template.properties.stopping_distance;
            }
        }
    }

    /// <summary>
    /// If the agent is off the NavMesh or rejects the path, the animal goes idle instead of
    /// standing in a walking state.
    /// </summary>
    protected void SetPath()
    {
        if (this.navAget.isOnNavMesh && this.navAget.SetPath(this.path))
        {
            this.componentManager.snd.SetMove(true);
            this.navAget.Resume();
        }
        else
        {
            this.SetIdle();
        }
    }

    /// <summary>
    /// Guarded because Unity reports an error when ResetPath is called on an agent that is not on a
    /// NavMesh.
    /// </summary>
    protected void ResetPath()
    {
        if (this.navAget.isOnNavMesh)
        {
            this.navAget.ResetPath();
        }
    }

    /// <summary>
    /// Returns null when the point is already within reach on the XZ plane. The area mask is all
    /// areas by default: underwater animals use only Water; otherwise canSwim selects OnWater and
    /// canBottom selects Dno, and canBottom wins if both are set. The point is snapped to the
    /// nearest allowed NavMesh position within spawn_radius before the path is computed. Any
    /// failure returns null.
    /// </summary>
    protected NavMeshPath GetDestination(Vector3 targetPos)
    {
        if (MyUtils.getDistanceXZ(targetPos, this.thisTrans.position) < this.stoppingDistanceSqr)
        {
            return null;
        }
        NavMeshPath navMeshPath = new NavMeshPath();
        int areaMask = NavMesh.AllAreas;
        if (template.tame.canUnderwater)
        {
            areaMask = (1 << NavMesh.GetAreaFromName("Water"));
        }
        else
        {
            if (template.tame.canSwim)
            {
                areaMask = (1 << NavMesh.GetAreaFromName("OnWater"));
            }

            if (template.tame.canBottom)
            {
                areaMask = (1 << NavMesh.GetAreaFromName("Dno"));
            }
        }
        if (NavMesh.SamplePosition(targetPos, out var navMeshHit, (float)this.template.properties.spawn_radius, areaMask) && this.navAget.isOnNavMesh && this.navAget.CalculatePath(navMeshHit.position, navMeshPath))
        {
            return navMeshPath;
        }
        return null;
    }

    /// <summary>
    /// Clip length plus NPC_ATTACK_DELAY in milliseconds, rounded up to whole seconds. For example,
    /// a 1.2 s clip plus 500 ms is 1.7, which gives 2.
    /// </summary>
    public float GetAttackDelay()
    {
        float delay = this.ATTACK_SPEED + (float)ParseObjects.instance.defaultValue.NPC_ATTACK_DELAY / 1000f;
        delay = Mathf.Ceil(delay);
        return delay;
    }

    /// <summary>
    /// Tries up to 10 random points inside a sphere of spawn_radius around SpawnPoint. If the
    /// animal already stands near SpawnPoint and has a target, it next tries the target's position,
    /// then the spawn point itself. If all fail it logs a warning and returns null, and
    /// SetDestination then idles.
    /// </summary>
    public NavMeshPath GetRandomDestination(Vector3 SpawnPoint, int uniqueId)
    {
        NavMeshPath navMeshPath = new NavMeshPath();
        for (int i = 0; i < 10; i++)
        {
            Vector3 targetPos = SpawnPoint + UnityEngine.Random.insideUnitSphere * (float)this.template.properties.spawn_radius;
            navMeshPath = this.GetDestination(targetPos);
            if (navMeshPath != null)
            {
                return navMeshPath;
            }
        }
        if (MyUtils.getDistanceXZ(SpawnPoint, this.thisTrans.position) < this.stoppingDistanceSqr && this.TargetObject != null)
        {
            navMeshPath = this.GetDestination(this.TargetObject.transform.position);
            if (navMeshPath != null)
            {
                return navMeshPath;
            }
        }
        navMeshPath = this.GetDestination(SpawnPoint);
        if (navMeshPath != null)
        {
            return navMeshPath;
        }
        Debug.LogWarning("RandomDestination not found: " + this.template.name + " " + uniqueId);
        return null;
    }

    public enum AnimalState
    {
        IDLE,
        EAT,
        SLEEP,
        WALK,
        WALKING,
        FIND_TARGET,
        ATTACK_TARGET,
        DIE
    }
}
