/*
 * Drives the player's tamed pet each physics step, using AI following and combat when the player
 * is on foot and direct input while riding. FixedUpdate is the hub: far from the player it kills
 * or warps the pet, near it dispatches on the pet type, and otherwise runs Movement. Movement
 * polls CheckWaterStatus, routes input through Swim or UpdateVelocity, and both end in UpdateSpeed
 * moving the CharacterController plus a rotation update. The inWater and onWater flags, the water
 * line and the battle state set by event listeners are shared by these paths, and UpdateRiding
 * switches between the CharacterController and the NavMeshAgent.
 */
using UnityEngine;
using BelnoFen.Utility;
using UnityEngine.AI;
using UnityStandardAssets.CrossPlatformInput;
using DG.Tweening;
using System.Collections.Generic;
using Survival;

public class PetController : AnimalController
{
    /// <summary>
    /// Horizontal distance from the player at which the on-foot pet is either warped back beside
    /// the player or killed, depending on water.
    /// </summary>
    private const float MAX_DIST = 100000;
    /// <summary>
    /// Ground and swim speeds are doubled while ridden; fly speed is not.
    /// </summary>
    private const float SPEED_RIDE_MUL = 2f;
    private const float WALK_TARGET_MUL = 1f;

    [HideInInspector]
    public Transform player;
    /// <summary>
    /// Set by TameManager's attack button; Movement ignores input while it is true, and FixedUpdate
    /// clears it once actionTime goes negative.
    /// </summary>
    public bool isBusy;

    /// <summary>
    /// Raised by the attack and player-attacked events and cleared only when the tracked object
    /// despawns; Guard and Shy switch behaviour on it.
    /// </summary>
    public bool inBattle;

    public bool isMovig;
    public bool isFly;
    public float FLY_ANGLE_MAX = 40;
    public float SPEED_FLY = 2f;
    public float FLY_ANGLE_SPEED = 3f;

    public bool inWater;
    public bool onWater;
    
    /// <summary>
    /// Target pitch for flight, eased toward minus the vertical axis times FLY_ANGLE_MAX. It also
    /// bounds the pitch clamp in UpdateRotation, so for pets that cannot fly it stays zero and
    /// keeps their pitch at zero.
    /// </summary>
    private float flyAngle;
    private UniqueObject _uniqueObject;
    public CharacterController cc;
    private Rigidbody body;
    private Vector3 vel;
    private bool _warpped = false;

    /// <summary>
    /// Skipped on low quality. Otherwise loads the material named by the pet data from Resources
    /// and assigns it as the shared material of every renderer, so all parts show the same look.
    /// </summary>
    public void UpdateColor()
    {
        if (QualityManager.isLow)
            return;

        _warpped = false;
        Material m = Resources.Load<Material>(MyPlayer.instance.pet.GetMaterialName());
        foreach (var r in componentManager.renderers)
        {
            r.sharedMaterial = m;
        }
    }

    /// <summary>
    /// Sets the auto-target radius to twice the template's danger distance and shrinks the
    /// controller radius for pets that can live in water. It also resets the water line, so the
    /// underwater screen effect is judged against zero until water is found.
    /// </summary>
    public override void SetTemplate(NPCTemplate template)
    {
        base.SetTemplate(template);
        componentManager.autoTarget.SetRadius(template.properties.danger_distance * 2);

        if (template.tame.canUnderwater || template.tame.canSwim || template.tame.canBottom)
            componentManager.DecreaseCharacterControllerRadius(4f);

        _waterLine = 0;

        componentManager.AnimalIndicators.gameObject.SetActive(false);
    }

    /// <summary>
    /// Subscribes to the battle and despawn events, caches the controller and rigidbody, then
    /// samples water once so the flags are set before the first step. OnDisable removes the same
    /// three listeners.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        Events.instance.AddListener<EventAttackUniqueObject>(AttackUniqueObjectListener);
        Events.instance.AddListener<EventPlayerAttacked>(PlayerAttackedListener);
        Events.instance.AddListener<EventAnimalDespawn>(ActionAnimalDespawnListener);

        cc = GetComponent<CharacterController>();
        body = GetComponent<Rigidbody>();

        CheckWaterStatus();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Events.instance.RemoveListener<EventAttackUniqueObject>(AttackUniqueObjectListener);
        Events.instance.RemoveListener<EventPlayerAttacked>(PlayerAttackedListener);
        Events.instance.RemoveListener<EventAnimalDespawn>(ActionAnimalDespawnListener);
    }

    private void FixedUpdate()
    {
        if (state == AnimalState.DIE)
            return;

        // Time.deltaTime inside FixedUpdate returns the fixed step, so actionTime counts down in
        // physics time; isBusy is cleared only after it drops below zero.
        if (actionTime < 0)
            isBusy = false;
        else
            actionTime -= Time.deltaTime;

        // The AI path runs only when not riding and a player is assigned; otherwise, including a
        // null player, the pet takes direct input through Movement.
        if (!MyPlayer.instance.pet.isRiding && player != null)
        {
            if (MyUtils.getDistanceXZ(transform, player.transform) >= MAX_DIST)
            {
                // Water pets die if the player is fully on land. Land pets die if the player is in
                // or on water, unless they can walk the bottom. Any pet that survives is warped
                // next to the player.
                if (template.tame.canUnderwater || template.tame.canSwim)
                {                    
                    if (!UserControlPerson.instance.m_Character.inWater && !UserControlPerson.instance.m_Character.onWater)
                    {
                        MyPlayer.instance.pet.PetDie();
                        return;
                    }                    
                }
                else if(UserControlPerson.instance.m_Character.inWater || UserControlPerson.instance.m_Character.onWater)
                {
                    if (!template.tame.canBottom)
                    {
                        MyPlayer.instance.pet.PetDie();
                        return;
                    }
                }
                Warp();
            }
            else
            {
                // inDanger is forced on whenever the pet follows on foot; Movement instead ties it
                // to the player's running.
                animator.inDanger = true;

                // Pets that cannot attack always use Shy, whatever the chosen pet type.
                if (template.tame.can_attack)
                {
                    switch (MyPlayer.instance.pet.type)
                    {
                        case PlayerPetType.AGGRESSIVE:
                            Aggressive();
                            break;
                        case PlayerPetType.INDIFFERENT:
                            Indifferent();
                            break;
                        case PlayerPetType.GUARD:
                            Guard();
                            break;
                    }
                }
                else
                {
                    Shy();
                }
            }
        }
        else
        {
            Movement();
        }
    }

    /// <summary>
    /// Places the pet STOPPING_DISTANCE behind and to the left of the player, along the diagonal of
    /// the player's right and forward axes. It then snaps to the nearest NavMesh point within the
    /// spawn radius, if one exists. For example, facing along +Z with a stopping distance of 2, the
    /// offset is about (-1.41, 0, -1.41).
    /// </summary>
    public void Warp()
    {
        Vector3 pos = (player.transform.right + player.transform.forward).normalized;
        pos = player.transform.position - pos * STOPPING_DISTANCE;
        navAget.Warp(pos);

        NavMeshHit hit;

        if (template != null 
            && NavMesh.SamplePosition(pos, out hit, template.properties.spawn_radius, NavMesh.AllAreas) 
            && hit.hit)
            navAget.Warp(hit.position);
    }

    private void Indifferent()
    {
        TargetObject = player;
        WalkToTarget(WALK_TARGET_MUL);
    }

    private void Aggressive()
    {        
        // Takes the auto-target's choice and falls back to following the player when there is
        // none.
        if (componentManager.autoTarget != null)
            TargetObject = componentManager.autoTarget.GetTaret();
                    
        if (TargetObject == null)
        {
            TargetObject = player;
            WalkToTarget(WALK_TARGET_MUL);
            return;
        }

        // Distances are compared squared. Doubling the squared threshold for underwater pets
        // widens the real range by about 1.41: a stopping distance of 3 gives 9, doubled to 18,
        // which is about 4.24 units.
        dist = (TargetObject.transform.position - transform.position).sqrMagnitude;
        
        float stoppingDistance = stoppingDistanceSqr;
        if (template.tame.canUnderwater)
            stoppingDistance *= 2;

        // In range the pet attacks. A walking pet that has lost its path goes idle instead of
        // walking on this step. Otherwise it keeps walking to the target.
        if (dist <= stoppingDistance)
            AttackTarget();
        else if (state == AnimalState.WALKING && !navAget.hasPath)
            SetIdle();
        else
            WalkToTarget(WALK_TARGET_MUL);
    }

    /// <summary>
    /// Follows the player until an attack event sets inBattle, then fights like Aggressive.
    /// </summary>
    private void Guard()
    {
        if (inBattle)
            Aggressive();
        else
            Indifferent();
    }

    /// <summary>
    /// Non-attacking pets follow the player in peace and, during battle, move away from the
    /// player's position.
    /// </summary>
    private void Shy()
    {
        TargetObject = player;

        if (inBattle)
            WalkFromTarget(TargetObject.position, 0);
        else
            Indifferent();
    }

    public override bool SetAttack()
    {
        if (!base.SetAttack())
            return false;

        return true;
    }

    public override void OnAttack()
    {
        base.OnAttack();

        if (!CheckCanAttack())
            return;

        if (TargetObject != null)
        {
            // Re-checks the range at the moment of the hit with the same doubled underwater
            // threshold, so a target that moved away takes no damage. Damage is the template
            // attack times ATTACK_SPEED, credited to the pet's template name.
            dist = (TargetObject.transform.position - transform.position).sqrMagnitude;
            float stoppingDistance = stoppingDistanceSqr;
            if (template.tame.canUnderwater)
                stoppingDistance *= 2;

            if (dist <= stoppingDistance)
            {
                MusicController.instance.SetMusicTypeBATTLE();
                MyPlayer.instance.Attack(TargetObject, template.stats.attack * ATTACK_SPEED, string.Empty, template.name);
            }
        }
    }

    public override void OnAttackStart()
    {
        base.OnAttackStart();

        // While ridden, the ride panel is told an attack started, along with the current
        // actionTime.
        if (MyPlayer.instance.pet.isRiding)
            SceneController.instance.panelInteractionRide.ActionAttackStart(actionTime);
    }

    private void AttackUniqueObjectListener(EventAttackUniqueObject arg)
    {
        // Remembers the object involved so the matching despawn event can end the battle; a later
        // event replaces it.
        inBattle = true;
        _uniqueObject = arg.u_obj;
    }

    private void PlayerAttackedListener(EventPlayerAttacked arg)
    {
        inBattle = true;
        _uniqueObject = arg.u_obj;
    }

    private void ActionAnimalDespawnListener(EventAnimalDespawn arg)
    {
        // Only the despawn of the last recorded object ends the battle; other despawns are
        // ignored.
        if (_uniqueObject != null && _uniqueObject.uniqueId == arg.objectUniqueId)
        {
            _uniqueObject = null;
            inBattle = false;
        }
    }
    
    /// <summary>
    /// Enables exactly one mover: the CharacterController while ridden, the NavMeshAgent otherwise.
    /// Swimming pets are marked on water, so Movement treats them as afloat.
    /// </summary>
    public void UpdateRiding()
    {
        cc.enabled = MyPlayer.instance.pet.isRiding;
        navAget.enabled = !MyPlayer.instance.pet.isRiding;

        if (template.tame.canSwim)
        {
            onWater = true;
        }
    }

    private float swimAngle;

    private void Movement()
    {
        // An attack in progress blocks all input, sound and animation updates for this step.
        if (isBusy)
        {
            return;
        }

        CheckWaterStatus();

        // The underwater screen effect is keyed to the camera height against the last water line,
        // which is zero when no water has been found.
        if (Camera.main.transform.position.y < _waterLine)
            UserControlPerson.instance.m_Character.AddUnderwaterEffect();
        else
            UserControlPerson.instance.m_Character.RemoveUnderwaterEffect();

        int layer = LayerMask.NameToLayer("NPC");
        bool swimming = false;
        // Only pets that cannot walk the bottom swim. While they do, NPC-layer collisions with
        // each other are disabled and the auto-target object moves to layer 0. The torch is also
        // removed, and both settings are restored when not swimming. IgnoreLayerCollision applies
        // to the whole layer, not just this pet.
        if (inWater || onWater)
        {
            if (!template.tame.canBottom)
            {
                Swim();

                componentManager.autoTarget.gameObject.layer = 0;
                Physics.IgnoreLayerCollision(layer, layer, true);

                MyPlayer.instance.UnEquipTorch();
                swimming = true;
            }
        }

        if (!swimming)
        {
            Physics.IgnoreLayerCollision(layer, layer, false);
            componentManager.autoTarget.gameObject.layer = layer;

            UpdateVelocity();

            // Bottom-walking pets always drop the torch while ridden, in water or not.
            if (template.tame.canBottom)
                MyPlayer.instance.UnEquipTorch();
        }

        if (UserControlPerson.instance.m_Character.CheckUnderwater())
            SceneController.instance.UnderwaterPanel.Show();
        else
            SceneController.instance.UnderwaterPanel.Hide();

        if (isMovig)
        {
            // On water the pet never uses the running gait; on land it runs while the player's run
            // input is active.
            if (inWater || onWater)
            {
                animator.inDanger = false;
            }
            else
                animator.inDanger = UserControlPerson.instance.isRunning;

            animator.SetWalk();

            componentManager.snd.SetRun(animator.inDanger);
        }
        else
        {
            animator.SetIdle();
        }

        componentManager.snd.SetMove(isMovig);
        animator.UpdateAnimator();
    }

    private void UpdateVelocity()
    {
        float v = CrossPlatformInputManager.GetAxis("Vertical");
        float h = CrossPlatformInputManager.GetAxis("Horizontal");

        // Input is camera-relative. A squared magnitude above 0.1, about 0.32 of full stick,
        // counts as moving.
        Vector3 velocity = Camera.main.transform.forward * v + Camera.main.transform.right * h;
        isMovig = velocity.sqrMagnitude > 0.1f;

        if (template != null && template.tame.can_fly)
        {
            float s = CrossPlatformInputManager.GetAxis("FlyingVirtualAxis");

            velocity += Vector3.up * s;

            // The animator gets the grounded state before the upward-input override. On the
            // takeoff step, speed therefore uses fly_speed while the animator still sees the pet
            // as grounded.
            isFly = !cc.isGrounded;
            animator.SetFly(isFly);

            if (!isFly && s > 0)
            {
                isFly = true;
            }

            // Eases toward -s*FLY_ANGLE_MAX, so full up input with the default of 40 aims for -40
            // degrees.
            flyAngle = Mathf.Lerp(flyAngle, -s * FLY_ANGLE_MAX, Time.deltaTime * FLY_ANGLE_SPEED);
        }

        componentManager.snd.SetFly(isFly);

        // Normalizing drops the input magnitude, so partial stick moves at full speed;
        // Vector3.Normalize leaves a near-zero vector at zero.
        velocity.Normalize();

        UpdateSpeed(velocity);
        UpdateRotation(velocity);
    }

    private void Swim()
    {
        // Gravity and rigidbody velocity are cleared so only the CharacterController move from
        // UpdateSpeed shifts the pet.
        GetComponent<Rigidbody>().useGravity = false;
        
        SceneController.instance.panelInteractionRide.OnWaterEnter();

        float v = CrossPlatformInputManager.GetAxis("Vertical");
        float h = CrossPlatformInputManager.GetAxis("Horizontal");

        Vector3 velocity = Camera.main.transform.forward * v + Camera.main.transform.right * h;
        isMovig = velocity.sqrMagnitude > 0.1f;

        float s = CrossPlatformInputManager.GetAxis("FlyingVirtualAxis");

        velocity += Vector3.up * s;
        swimAngle = Mathf.Lerp(swimAngle, -s * 40f, Time.deltaTime * 5f);

        GetComponent<Rigidbody>().velocity = Vector3.zero;

        if (onWater)
        {
            if (!template.tame.canSwim)
            {
                WorldEvents.SystemMsg(Localization.GetText("#DinoCannotSwim"));
                MyPlayer.instance.pet.PetDie();
                return;
            }  

            // On the surface, zero or upward input flattens motion to the water plane. Downward
            // input starts a dive: the pet is tweened 3 units down over 0.5 s. Water checks pause
            // for that 0.5 s, so CheckWaterStatus cannot flip the pet back to the surface
            // mid-tween.
            if (s >= 0)
            {
                velocity = new Vector3(velocity.x, 0, velocity.z);
                swimAngle = 0;
            }
            else
            {
                toNextWaterCheck = 0.5f;

                transform.DOKill(false);
                transform.DOBlendableLocalMoveBy(-Vector3.up * 3, 0.5f).Play();
                SceneController.instance.panelInteractionRide.UnderWaterSwimming();

                inWater = true;
                onWater = false;
            }
        }
        else
        {
            // Swim is entered only with inWater or onWater set, so this branch is the submerged
            // case, fatal for pets that cannot go underwater.
            if (!template.tame.canUnderwater)
            {
                WorldEvents.SystemMsg(Localization.GetText("#DinoCannotSwimUnderwater"));
                MyPlayer.instance.pet.PetDie();
                return;
            }
        }

        // Rotation uses the raw vector, while speed gets it normalized.
        UpdateSwimmingRotation(velocity);
        UpdateSpeed(velocity.normalized);

    }

    /// <summary>
    /// Update the speed of the pet
    /// </summary>
    private void UpdateSpeed(Vector3 velocity)
    {
        // Flying uses fly_speed as is. Otherwise water forces run speed and land follows the
        // player's run input, and both are doubled for riding.
        float speed = 0;
        if (isFly)
        {
            speed = template.stats.fly_speed;
        }
        else
        {
            if (inWater || onWater)
            {
                speed = SPEED_RUN;
            } else
            {
                speed = UserControlPerson.instance.isRunning ? SPEED_RUN : SPEED_WALK;
            }

            speed *= SPEED_RIDE_MUL;
        }

        // Ground movers and bottom walkers get a fixed downward push added before scaling, which
        // dwarfs the unit-length input. With a speed of 8 and a step of 0.02 s, it is 1.6 units
        // down per step, keeping the controller pressed to the ground.
        if (!(isFly || inWater || onWater) || template.tame.canBottom)
        {
            velocity += Vector3.down * 10;
        }

        velocity *= speed * Time.deltaTime;
        
        cc.Move(velocity);
    }

    /// <summary>
    /// Finds colliders overlapping the controller's capsule, whose end spheres sit half the height
    /// minus the radius above and below the world-space centre. Collisions with every non-static
    /// one are ignored. PostCharacterControllerUpdate must follow to undo each ignore and clear the
    /// list, or they stay disabled. The buffer caps the count at 256.
    /// </summary>
    private void PreCharacterControllerUpdate()
    {
        var characterTransform = transform;
        Vector3 center = characterTransform.TransformPoint(cc.center);
        Vector3 point = (0.5f * cc.height - cc.radius) * Vector3.up;
        Vector3 point1 = center - point;
        Vector3 point2 = center + point;

        overlappingCollidersCount = Physics.OverlapCapsuleNonAlloc(point1, point2, cc.radius, overlappingColliders);

        for (int i = 0; i < overlappingCollidersCount; i++)
        {
            Collider overlappingCollider = overlappingColliders[i];
            if (overlappingCollider.gameObject.isStatic)
                continue;

            ignoredColliders.Add(overlappingCollider);
            Physics.IgnoreCollision(cc, overlappingCollider, true);
        }
    }

    private Collider[] overlappingColliders = new Collider[256];
    private List<Collider> ignoredColliders = new List<Collider>(256);
    private int overlappingCollidersCount;

    private void PostCharacterControllerUpdate()
    {
        for (int i = 0; i < ignoredColliders.Count; i++)
        {
            Collider ignoredCollider = ignoredColliders[i];
            Physics.IgnoreCollision(cc, ignoredCollider, false);
        }

        ignoredColliders.Clear();
    }

    /// <summary>
    /// Squared STOPPING_DISTANCE, for comparing against sqrMagnitude without a square root.
    /// </summary>
    private float stoppingDistanceSqr
    {
        get { return STOPPING_DISTANCE * STOPPING_DISTANCE; }
    }

    /// <summary>
    /// Y of the water object's transform last hit from below; reset to 0 on reaching ground.
    /// </summary>
    private float _waterLine = 0;
    /// <summary>
    /// Seconds left before CheckWaterStatus may change state again; set during dives.
    /// </summary>
    private float toNextWaterCheck;

    private float m_waterCheckDistance = 100;
    private void CheckWaterStatus()
    {
        if (componentManager.SwimWaterLine == null)
            return;

        int mask = LayerMask.GetMask("Water");
        
        RaycastHit hit;    
        // Both rays cast upward against the Water layer, one from the SwimWaterLine marker and one
        // from 2 units above it. A hit from the marker means it is below a water surface; a hit
        // from 2 units higher means the pet is well inside the water.
        Ray r1 = new Ray(componentManager.SwimWaterLine.position + Vector3.up * 2, Vector3.up);

        bool above = Physics.Raycast(r1, out hit, m_waterCheckDistance, mask);
        Debug.DrawRay(componentManager.SwimWaterLine.position + Vector3.up * 2, Vector3.up * m_waterCheckDistance, Color.green);
           
        Ray r2 = new Ray(componentManager.SwimWaterLine.position, Vector3.up);
        // hit is overwritten by this second cast, so the water line comes from the marker ray.
        bool bellow = Physics.Raycast(r2, out hit, m_waterCheckDistance, mask);

        // Rays are cast on every call, but state only changes once the dive delay has run out.
        if (toNextWaterCheck < 0)
        {
            if (bellow) //Is under water?
            {
                _waterLine = hit.transform.position.y;
                if (above) // is inside water?
                {
                    if (!template.tame.canBottom)
                        SceneController.instance.panelInteractionRide.UnderWaterSwimming();

                    inWater = true;
                    onWater = false;

                }
                else // is above water
                {
                    if (inWater && !template.tame.canBottom)
                    {
                        // Rising from inside water, swimmers are tweened over 1 s so the marker
                        // sits 1 unit below the water line. For example, a line of 10, a marker
                        // local y of 2 and a scale of 1 give a target y of 7.
                        transform.DOMoveY(_waterLine - componentManager.SwimWaterLine.localPosition.y * transform.localScale.y - 1, 1f).Play();

                        SceneController.instance.panelInteractionRide.OnWaterSwimming();
                    }

                    inWater = false;
                    onWater = true;
                }
            }
            else if (onWater) //is on ground
            {
                // On reaching ground, swim-only pets die; others clear both flags and the water
                // line, then copy the flags to the player's character. When the marker is dry and
                // the pet was not marked on water, nothing changes.
                if (template.tame.canSwim)
                {
                    WorldEvents.SystemMsg(Localization.GetText("#DinoCannotWalk"));
                    MyPlayer.instance.pet.PetDie();
                    return;
                }

                Ray r = new Ray(componentManager.SwimWaterLine.position + Vector3.up * -1, Vector3.up);
                bool dirty = Physics.Raycast(r, out hit, m_waterCheckDistance, mask);

                onWater = false;
                inWater = false;
                _waterLine = 0;

                UserControlPerson.instance.m_Character.inWater = inWater;
                UserControlPerson.instance.m_Character.onWater = onWater;

                SceneController.instance.panelInteractionRide.OnGroundEnter();
            }
        }
        else
        {
            toNextWaterCheck -= Time.deltaTime;
        }
    }

    private void UpdateSwimmingRotation(Vector3 velocity)
    {
        Vector3 angles = transform.rotation.eulerAngles;

        // Euler angles come back in 0 to 360; mapping values above 180 to negative lets the clamps
        // below work on signed angles.
        if (angles.x > 180)
            angles.x -= 360;

        if (angles.y > 180)
            angles.y -= 360;

        if (angles.z > 180)
            angles.z -= 360;

        float angle = 0;
        // In first person the pet takes the camera's yaw directly.
        if (UserControlPerson.instance.isFirst)
            angles.y = new Vector3(0, UserControlPerson.instance.m_CameraController.m_cam.rotation.eulerAngles.y,0).y;
        else if (isMovig)
        {
            float a = MyUtils.AngleAroundAxis(transform.forward, velocity, Vector3.up);
            // Lerp from 0 with t = deltaTime equals a*deltaTime: a 90 degree turn at 0.02 s gives
            // 1.8 degrees, tripled to 5.4 per step while swimming.
            angle = Mathf.Lerp(0, a, Time.deltaTime);

            angles.y += angle * 3;
        }
        
        // Pitch is pushed by swimAngle and clamped to plus or minus its size, so level swimming
        // with swimAngle 0 forces pitch to 0.
        angles.x = angles.x + Time.deltaTime * 50 * swimAngle;
        angles.x = Mathf.Clamp(angles.x, -Mathf.Abs(swimAngle), Mathf.Abs(swimAngle));

        transform.rotation = Quaternion.Euler(angles);
    }

    private void UpdateRotation(Vector3 velocity)
    {
        Vector3 angles = transform.rotation.eulerAngles;

        if (angles.x > 180)
            angles.x -= 360;

        if (angles.y > 180)
            angles.y -= 360;

        if (angles.z > 180)
            angles.z -= 360;

        float angle = 0;
        if (UserControlPerson.instance.isFirst)
            angles.y = new Vector3(0, UserControlPerson.instance.m_CameraController.m_cam.rotation.eulerAngles.y, 0).y;
        else if (isMovig)
        {
            float a = MyUtils.AngleAroundAxis(transform.forward, velocity, Vector3.up);
            angle = Mathf.Lerp(0, a, Time.deltaTime);

            angles.y += angle;
        }

        // Roll eases back to zero unless the pet is moving, flying and still turning. While
        // banking it rolls opposite the yaw step, clamped to 30 degrees either way.
        if (!isMovig || !isFly || Mathf.Abs(angle) < 0.05f)
            angles.z = Mathf.Lerp(angles.z, 0, Time.deltaTime * FLY_ANGLE_SPEED);
        else if (isFly)        
            angles.z -= angle;


        if (isFly)
            angles.x = angles.x + Time.deltaTime * FLY_ANGLE_SPEED * flyAngle;
        // Pitch is clamped by flyAngle even when not flying, so as flyAngle eases back to 0 the
        // pitch follows.
        angles.x = Mathf.Clamp(angles.x, -Mathf.Abs(flyAngle), Mathf.Abs(flyAngle));
        angles.z = Mathf.Clamp(angles.z, -30, 30);

        transform.rotation = Quaternion.Euler(angles);
    }

    /// <summary>
    /// Keeps only yaw, zeroing pitch and roll.
    /// </summary>
    public void ResetRotationX()
    {
        Vector3 angles = transform.rotation.eulerAngles;
        angles.x = 0;
        angles.z = 0;

        transform.rotation = Quaternion.Euler(angles);
    }

    public void FlyingEnd()
    {
    }
}
