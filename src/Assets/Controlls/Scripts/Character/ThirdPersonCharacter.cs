/*
 * Moves a Rigidbody player across ground and water and keeps its two animators in step. Each call
 * to Move first checks for water with upward raycasts and for ground with a downward sphere cast.
 * It then either hands control to Swim or turns camera-relative input into forward and turn
 * amounts for the animator. On the ground, OnAnimatorMove turns the animator's root motion into
 * Rigidbody velocity, and Update applies extra yaw. The water flags, _waterLine and the
 * toNextWaterCheck countdown are shared by CheckWaterStatus, Swim and Move. Fog settings are saved
 * on going under the water line and restored on coming back up.
 */
using System;
using DG.Tweening;
using BelnoFen.Utility;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;
 
 public class ThirdPersonCharacter : MonoBehaviour {
     [SerializeField]
     [Header("Turn Speed")]
     private float m_MovingTurnSpeed = 360f;
     [SerializeField]
     private float m_StationaryTurnSpeed = 180f;
     [Header("Move Speed")]
     [SerializeField]
     private float m_RunCycleLegOffset = 0.2f;

     [SerializeField]
     private float m_MoveSpeedMultiplier = 1f;

     [SerializeField]
     private float m_AnimSpeedMultiplier = 1f;
     [Header("Gravity")]
     [SerializeField]
     private float m_GravityMultiplier = 1f;

     [SerializeField]
     private float m_JumpPower = 12f;

     [SerializeField]
     private float m_GroundCheckRadius = 1f;
     [SerializeField]
     private float m_WalkGroundCheckDistance = 1f;
     [SerializeField]
     private float m_AirGroundCheckDistance = 1f;
     public Animator m_AnimatorFirst;
     public Animator m_AnimatorThird;
     public GameObject modelFirst;
     public GameObject modelThird;
     public Transform CameraPaviotFirst;
     public Transform CameraPaviotThird;
     public Transform CapsuleCollider;
     public Transform BoxCollider;
     public ParticleSystem Bubbles;
     public ParticleSystem WaterSplash;
     public ParticleSystem WaterTrail;
     public EquipmentController EquipmentController;
     /// <summary>
     /// Every animator call in the class goes through this property, so flipping isStrafing in
     /// SetAnimator changes which controller receives parameters: the first-person one while
     /// strafing, otherwise the third-person one.
     /// </summary>
     public Animator m_Animator {
         get { return isStrafing ? m_AnimatorFirst : m_AnimatorThird; }
     }

     private Transform m_Cam;
     private CapsuleCollider m_CapsuleCollider;
     private Rigidbody m_Rigidbody;
     private Vector3 _groundNormal;
     private const float k_Half = 0.5f;
     private float m_TurnAmount;
     private float m_ForwardAmount;
     private bool isGroundedPrev;
     private bool isMovigPrev;
     private bool _weaponHided;
     public bool inWater;
     public bool onWater;
     public bool isGrounded;
     public bool isMovig;
     public bool isStrafing;
     public bool isAttack;
     public bool jumping;
     public bool inButtle;
     public bool isSwitchingWeapon;
     /// <summary>
     /// Length of the ground sphere cast: CheckGroundStatus and HandleMovement switch it between
     /// the walk and air distances, so the cast reaches differently once airborne.
     /// </summary>
     private float m_groundCheckDistance = 1f;
     private float m_waterCheckDistance = 100f;
     /// <summary>
     /// Countdown in seconds: CheckWaterStatus raycasts only once this drops below zero and
     /// subtracts deltaTime otherwise. Leaving water sets it to 1.5 and diving sets it to 0.5, and
     /// Move treats a non-negative value as a grace period after leaving water.
     /// </summary>
     private float toNextWaterCheck;
     /// <summary>
     /// Y of the water object last hit; Move compares the camera height against it for the
     /// underwater look, and it is reset to 0 when the character leaves water.
     /// </summary>
     public float _waterLine;
     private JoystickController _joystickController;
     private bool isFog;
     /// <summary>
     /// Smoothed swim pitch in degrees, eased toward -upDown * 40 (full dive input 1 gives -40) and
     /// used to tilt and clamp pitch in UpdateSwimmingRotation.
     /// </summary>
     private float swimAngle;
     private bool _toWaterLineAnimation;
     private bool _weaponDisabled;
     /// <summary>
     /// Scene fog captured by AddUnderwaterEffect on the first underwater frame and written back by
     /// RemoveUnderwaterEffect.
     /// </summary>
     private bool _defaultFog;
     private Color _defaultFogColor;
     private float _defaultFogDensity;
     private float _defaultFogStartDistance;
     private FogMode _defaultFogMode;
     /// <summary>
     /// Holds a bitmask from LayerMask.GetMask, not a layer index, so it can be passed straight as
     /// a raycast layerMask.
     /// </summary>
     private int _waterlayer;
     /// <summary>
     /// Set by Swim and cleared by RemoveAllWaterEffect, so the cleanup after leaving water runs
     /// once rather than every frame.
     /// </summary>
     private bool _waterEffect;
     private int _animalLayer;

     private void Start() {
         // Move and the swim code use m_Cam without a null check, so a main camera must exist when
         // Start runs.
         m_Cam = Camera.main.transform;
         m_CapsuleCollider = GetComponent<CapsuleCollider>();
         m_Rigidbody = GetComponent<Rigidbody>();
         _waterlayer = LayerMask.GetMask("Water");
         _animalLayer = LayerMask.GetMask("NPC");
     }

     /// <summary>
     /// While grounded, the animator's root-motion displacement for the frame becomes a velocity:
     /// deltaPosition 0.05 over deltaTime 0.02 with multiplier 1 gives 2.5 units/s. The deltaTime
     /// &gt; 0 guard avoids dividing by zero while time is paused.
     /// </summary>
     public void OnAnimatorMove() {
         if (isGrounded && Time.deltaTime > 0) {
             Vector3 velocity = (m_Animator.deltaPosition * m_MoveSpeedMultiplier) / Time.deltaTime;
             m_Rigidbody.ResetInertiaTensor();
             // Keeping the Rigidbody's own vertical speed lets gravity and jumps keep acting while
             // root motion drives only the horizontal part.
             velocity.y = m_Rigidbody.velocity.y;
             m_Rigidbody.velocity = velocity;
         }
     }

     public void Update() {
         // Runs every rendered frame with the m_TurnAmount last computed by Move or Swim.
         ApplyExtraTurnRotation();
     }

     public void Move(Vector2 InputAxis, bool isRun) {
         // The water check runs before the ground check because leaving water starts the grace
         // countdown, which the branch below reads.
         CheckWaterStatus();
         CheckGroundStatus();
         // This compares the camera, not the body, against the water line, so the fog follows what
         // is on screen: with a water line at 20, a camera at 19 gets the underwater look.
         if (m_Cam.position.y < _waterLine) {
             AddUnderwaterEffect();
         }
         else {
             RemoveUnderwaterEffect();
         }
         // In or on water, building is switched off, the torch is put away and Swim does all
         // movement; the walking code below is skipped for that call.
         if (inWater || onWater) {
             if (_joystickController == null) {
                 _joystickController = SceneController.instance.panelController.GetComponent<JoystickController>();
             }
             _joystickController.SetBuildOff();
             MyPlayer.instance.UnEquipTorch();
             Swim();
             return;
         }
         else {
             // Restores the walking gravity multiplier after Swim set it to 0; RigidbodyAddGravity
             // then adds nine times gravity on top of the Rigidbody's own.
             m_GravityMultiplier = 10.0f;
             // A negative countdown means no grace period, so leftover water effects are cleared;
             // during the grace period the character counts as grounded and any weapons hidden for
             // swimming are re-equipped.
             if (toNextWaterCheck < 0) {
                 RemoveAllWaterEffect();
             }
             else {
                 isGrounded = true;
                 if (_weaponDisabled) {
                     EquipmentController.ReEquipWeapons();
                     _weaponDisabled = false;
                 }
             }
         }
         m_Rigidbody.useGravity = true;
         m_Rigidbody.isKinematic = false;
         Vector3 desiredMove = GetDesiredMove(InputAxis);
         // Converting to local space makes z the forward component and x the sideways component
         // that the turn and forward amounts read; normalizing drops the input's magnitude.
         desiredMove = transform.InverseTransformDirection(desiredMove).normalized;
         desiredMove = Vector3.ProjectOnPlane(desiredMove, _groundNormal);
         desiredMove.Normalize();
         // Walking or being in battle caps the move at half length, so full forward input drives
         // Forward to 0.5 instead of 1.
         if (!isRun || inButtle) {
             desiredMove *= 0.5f;
         }
         m_TurnAmount = GetTurnAmount(desiredMove);
         m_ForwardAmount = desiredMove.z;
         HandleMovement(jumping);
         UpdateAnimator(desiredMove.magnitude);
         // The jump request from Jump is consumed by HandleMovement above, so clearing it here
         // makes one press give at most one jump.
         jumping = false;
         // isMovigPrev and isMovig are updated in UpdateAnimator; whenever the character starts or
         // stops moving, its velocity is zeroed so earlier momentum is not carried into the new
         // state.
         if(isMovig != isMovigPrev) {
             m_Rigidbody.velocity = Vector3.zero;
         }
     }
     private void Swim() {
         m_Rigidbody.useGravity = false;
         m_GravityMultiplier = 0.0f;
         m_TurnAmount = 0.0f;
         SceneController.instance.panelInteraction.OnWaterEnter();
         _waterEffect = true;
         // The forward/back axis goes with the camera's forward vector and the side axis with its
         // right vector, despite the variable names.
         float accelerationX = CrossPlatformInputManager.GetAxis("Vertical");
         float accelerationY = CrossPlatformInputManager.GetAxis("Horizontal");
         var toMove = Vector3.zero;
         if (m_Cam!=null)
         {
             toMove = m_Cam.transform.forward * accelerationX + m_Cam.transform.right*accelerationY;
         }
         // Horizontal input alone decides isMovig, before the vertical swim axis is added;
         // UpdateSwimmingRotation reads this value before UpdateAnimator(0) later resets it to
         // false.
         isMovig = toMove.sqrMagnitude > 0.1f;
         
         var upDown = CrossPlatformInputManager.GetAxis("SwimmingVirtualAxis");
         toMove += Vector3.up * upDown;
         // Eases at a rate of deltaTime * 5: at deltaTime 0.02 and full dive input, swimAngle
         // covers 10% of the gap to -40 per call.
         swimAngle = Mathf.Lerp(swimAngle, -upDown * 40, Time.deltaTime * 5.0f);
         m_Rigidbody.velocity = Vector3.zero;
         // At the surface, zero or upward input keeps motion flat and pitch level; only downward
         // input starts a dive.
         if(onWater) {
             if(upDown >= 0) {
                 toMove = new Vector3(toMove.x, 0f, toMove.z);
                 swimAngle = 0.0f;
             }
             else {
                 // Diving pauses water checks for 0.5 s, the length of the 3-unit downward tween.
                 // Any running tween such as the surfacing move is killed first. Oxygen is
                 // refilled to its maximum before going under.
                 toNextWaterCheck = 0.5f;
                 transform.DOKill();
                 _toWaterLineAnimation = false;
                 transform.DOBlendableLocalMoveBy(-Vector3.up * 3, 0.5f, false).Play();
                 SceneController.instance.panelInteraction.UnderWaterSwimming();
                 MyPlayer.instance.AddOxygen(MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_OXYGEN));
                 PlayerSound.instance.sndSwimDown.play();
                 inWater = true;
                 onWater = false;
                 return;
             }
             // Particle effects are only switched on when the quality level is above 1.
             if (MyGameManager.qualityLevel > 1)
             {
                 Bubbles.gameObject.SetActive(false);
             }
             if (toMove.magnitude > 0.1f) {
                 if (MyGameManager.qualityLevel > 1)
                 {
                     WaterSplash.gameObject.SetActive(true);
                     WaterTrail.gameObject.SetActive(true);
                     var trailEmission = WaterTrail.emission;
                     trailEmission.rate = new ParticleSystem.MinMaxCurve(15f);
                 }
                 // Weapons are hidden while swimming outside battle and restored when the swimmer
                 // stops; _weaponDisabled makes each ClearWeapons or ReEquipWeapons call happen
                 // once per change.
                 if (!inButtle && !_weaponDisabled) {
                     EquipmentController.ClearWeapons();
                     _weaponDisabled = true;
                 }
             }
             else {
                 if(MyGameManager.qualityLevel > 1)
                 {
                     WaterSplash.gameObject.SetActive(false);
                     var trailEmission = WaterTrail.emission;
                     trailEmission.rate = new ParticleSystem.MinMaxCurve(5f);
                 }
                 if (_weaponDisabled) {
                     EquipmentController.ReEquipWeapons();
                     _weaponDisabled = false;
                 }
             }
             // While at the surface the body is kept no lower than 13 below the water line: with a
             // water line at 20, a y of 5 is raised to 7.
             if(transform.position.y + 13f < _waterLine) {
                 transform.position = new Vector3(transform.position.x, _waterLine - 13, transform.position.z);
             }
         }
         else {
             if(MyGameManager.qualityLevel > 1)
             {
                 Bubbles.gameObject.SetActive(true);
             }
             else
             {
                 Bubbles.gameObject.SetActive(false);
             }
             WaterSplash.gameObject.SetActive(false);
             var emission = WaterTrail.emission;
             emission.rate = new ParticleSystem.MinMaxCurve(0f);
             if (toMove.magnitude > 0.1f) {
                 if (!inButtle && !_weaponDisabled) {
                     EquipmentController.ClearWeapons();
                     _weaponDisabled = true;
                 }
             }
             else {
                 if (_weaponDisabled) {
                     EquipmentController.ReEquipWeapons();
                     _weaponDisabled = false;
                 }
             }
         }
         // Swimming moves the transform directly instead of setting velocity, by half the input
         // vector per call: full forward input moves 0.5 units each call regardless of deltaTime.
         transform.position += toMove/2;
         UpdateSwimmingRotation(toMove);
         m_ForwardAmount = toMove.magnitude;
         // Counting the swimmer as grounded lets jumps through, and UpdateAnimator(0) marks the
         // character as not moving for sound and animation speed.
         isGrounded = true;
         UpdateAnimator(0);
         // Only one of the two swim sounds can be active: the surface one while onWater, the
         // underwater one otherwise.
         bool moveSoundEnable = m_ForwardAmount > 0.1f;
         if (onWater) {
             PlayerMoveSound.instance.SetInWaterSwim(false);
             PlayerMoveSound.instance.SetOnWaterSwim(moveSoundEnable);
         }
         else {
             PlayerMoveSound.instance.SetOnWaterSwim(false);
             PlayerMoveSound.instance.SetInWaterSwim(moveSoundEnable);
         }
     }
     public void AddUnderwaterEffect() {
         // The isFog guard makes the defaults get captured once; a second capture would store the
         // underwater fog as the scene's defaults.
         if (isFog == false) {
             SceneController.instance.UnderwaterPanel.SetUnderwaterEffect(true);
             _defaultFog = RenderSettings.fog;
             _defaultFogColor = RenderSettings.fogColor;
             _defaultFogDensity = RenderSettings.fogDensity;
             _defaultFogStartDistance = RenderSettings.fogStartDistance;
             _defaultFogMode = RenderSettings.fogMode;
             // The fog override only happens above quality level 1, but the panel, isFog and clip
             // layer change at every quality level.
             if(MyGameManager.qualityLevel > 1)
             {
                 RenderSettings.fog = true;
                 RenderSettings.fogColor = new Color(0f, 0.4f, 0.5f, 0.2f);
                 RenderSettings.fogDensity = 0.005f;
                 RenderSettings.fogStartDistance = 0.0f;
             }
             isFog = true;
             SceneIsland.instance.averageFPS.cameraClipLayer.UnderwaterClipLayer();
         }
     }
     public void RemoveUnderwaterEffect() {
         if (isFog == true) {
             isFog = false;
             
             // Any GlobalFog image effect on the camera is switched off along with the saved fog
             // being restored.
             if (m_Cam.GetComponent<GlobalFog>() != null) {
                 m_Cam.GetComponent<GlobalFog>().enabled = false;
             }
             SceneIsland.instance.averageFPS.cameraClipLayer.DefaultClipLayer();
             
             RenderSettings.fog = _defaultFog;
             RenderSettings.fogColor = _defaultFogColor;
             RenderSettings.fogDensity = _defaultFogDensity;
             RenderSettings.fogStartDistance = _defaultFogStartDistance;
             RenderSettings.fogMode = _defaultFogMode;
             
             if (SceneController.instance != null) {
                 SceneController.instance.UnderwaterPanel.SetUnderwaterEffect(false);
             }
         }
     }
     /// <summary>
     /// Sets yaw and pitch while swimming: yaw follows the camera in first person or turns toward
     /// the swim direction otherwise, and pitch is driven and limited by swimAngle.
     /// </summary>
     private void UpdateSwimmingRotation(Vector3 velocity) {
         var _rotation = transform.rotation.eulerAngles;
         // Euler angles come back in 0..360; wrapping to -180..180 lets the pitch clamp below
         // work, so 350 becomes -10.
         if (_rotation.x > 180) {
             _rotation.x -= 360;
         }
         if (_rotation.y > 180) {
             _rotation.y -= 360;
         }
         if (_rotation.z > 180) {
             _rotation.z -= 360;
         }
         var mult = 0f;
         
         if (UserControlPerson.instance.isFirst)
         {
             _rotation.y = new Vector3(0f, UserControlPerson.instance.m_CameraController.m_cam.rotation.eulerAngles.y, 0f).y;
         }
         else if (isMovig) {
             // The yaw change per call is angle * deltaTime * 3: a 90° angle at deltaTime 0.02
             // adds 5.4°.
             var angle = MyUtils.AngleAroundAxis(transform.forward, velocity, Vector3.up);
             mult = Mathf.Lerp(0, angle, Time.deltaTime);
             _rotation.y += mult * 3;
         }
         
         _rotation.x += Time.deltaTime * 50 * swimAngle;
         // Pitch never exceeds the current |swimAngle|, so a swimAngle of 0 forces the body level.
         _rotation.x = Mathf.Clamp(_rotation.x, -Mathf.Abs(swimAngle), Mathf.Abs(swimAngle));
         transform.rotation = Quaternion.Euler(_rotation);
     }
     /// <summary>
     /// Only records a request; the next Move passes it to HandleMovement. Presses are ignored
     /// while attacking, in battle, switching weapons or airborne.
     /// </summary>
     public void Jump() {
         if (isAttack || inButtle || isSwitchingWeapon) {
             return;
         }
         if (!isGrounded) {
             return;
         }
         jumping = true;
     }
     public void SetKinematic(bool value) {
         // Disabling the component also stops Update's extra turning while the body is kinematic.
         enabled = !value;
         m_Rigidbody.isKinematic = value;
     }
     private void CheckGroundStatus() {
         RaycastHit hitInfo;
         // The cast starts 1 unit above the pivot so a sphere touching the ground at the feet
         // still registers a hit.
         Ray checkRay = new Ray(transform.position + Vector3.up, Vector3.down);
         // This local isGrounded shadows the field; the field is updated from it below, after its
         // old value is saved for landing detection.
         bool isGrounded = Physics.SphereCast(checkRay, m_GroundCheckRadius, out hitInfo, m_groundCheckDistance, Physics.AllLayers, QueryTriggerInteraction.Ignore);
         isGroundedPrev = this.isGrounded;
         if (isGrounded) {
             this.isGrounded = true;
             _groundNormal = hitInfo.normal;
             if (m_Animator != null) {
                 // Root motion is only applied while grounded, matching OnAnimatorMove, which only
                 // converts it to velocity then.
                 m_Animator.applyRootMotion = true;
             }
             m_groundCheckDistance = m_WalkGroundCheckDistance;
         }
         else {
             this.isGrounded = false;
             _groundNormal = Vector3.up;
             if (m_Animator != null) {
                 m_Animator.applyRootMotion = false;
             }
             m_groundCheckDistance = m_AirGroundCheckDistance;
         }
         // The landing sound plays only on the frame the character goes from airborne to grounded.
         if (isGroundedPrev == false && this.isGrounded == true) {
             PlayerMoveSound.instance.PlayIsGrounded(true);
         }
     }
     /// <summary>
     /// Three upward rays against the water layer, starting 15, 12 and 11 units above the pivot,
     /// classify the character. A hit from +12 means water is present; a hit from +15 as well means
     /// submerged. Only +12 means at the surface. With the pivot at 0 and the surface at 13.5, the
     /// +12 ray hits and the +15 ray misses, so onWater.
     /// </summary>
     private void CheckWaterStatus() {
         if(toNextWaterCheck < 0) {
             RaycastHit hitInfo;
             Ray checkRay = new Ray(transform.position + Vector3.up * 15f, Vector3.up);
             bool underWater = Physics.Raycast(checkRay, out hitInfo, m_waterCheckDistance, _waterlayer);
             Ray checkWater = new Ray(transform.position + Vector3.up * 12f, Vector3.up);
             bool isWater = Physics.Raycast(checkWater, out hitInfo, m_waterCheckDistance, _waterlayer);
             if (isWater) {
                 _waterLine = hitInfo.transform.position.y;
                 // Going under swaps the capsule collider for the box collider and shows the
                 // underwater panel.
                 if (underWater) {
                     CapsuleCollider.gameObject.SetActive(false);
                     BoxCollider.gameObject.SetActive(true);
                     SceneController.instance.panelInteraction.UnderWaterSwimming();
                     SceneController.instance.UnderwaterPanel.Show();
                     inWater = true;
                     onWater = false;
                 }
                 else {
                     // Rising from underwater to the surface tweens the body to 13 below the water
                     // line over 1 s and refills oxygen.
                     if (inWater == true) {
                         transform.DOMoveY(_waterLine - 13, 1.0f).Play();
                         SceneController.instance.panelInteraction.OnWaterSwimming();
                         SceneController.instance.UnderwaterPanel.Hide();
                         MyPlayer.instance.AddOxygen(MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_OXYGEN));
                         PlayerSound.instance.sndSwimDown.play();
                     }
                     CapsuleCollider.gameObject.SetActive(false);
                     BoxCollider.gameObject.SetActive(true);
                     inWater = false;
                     onWater = true;
                 }
             }
             else if(onWater || inWater) {
                 // Water is only left when the +15, +12 and +11 rays all miss, and then the water
                 // checks pause for 1.5 s.
                 if (!underWater) {
                     Ray checkBelowWater = new Ray(transform.position + Vector3.up * 11f, Vector3.up);
                     bool belowWater = Physics.Raycast(checkBelowWater, out hitInfo, m_waterCheckDistance, _waterlayer);
                     if (!belowWater) {
                         toNextWaterCheck = 1.5f;
                         onWater = false;
                         inWater = false;
                         _waterLine = 0f;
                         SceneController.instance.panelInteraction.OnGroundEnter();
                         CapsuleCollider.gameObject.SetActive(true);
                         BoxCollider.gameObject.SetActive(false);
                         var trailEmission = WaterTrail.emission;
                         trailEmission.rate =
                             new ParticleSystem.MinMaxCurve(0f);
                         WaterSplash.gameObject.SetActive(false);
                     }
                 }
             }
         }
         else {
             toNextWaterCheck -= Time.deltaTime;
         }
     }
     /// <summary>
     /// A single ray from 14 units above the pivot sets inWater and returns it; a miss also refills
     /// oxygen to its maximum.
     /// </summary>
     public bool CheckUnderwater() {
         var layer = LayerMask.GetMask("Water");
         RaycastHit hitInfo;
         Ray checkRay = new Ray(transform.position + Vector3.up * 14f, Vector3.up);
         bool isWater = Physics.Raycast(checkRay, out hitInfo, m_waterCheckDistance, layer);
         Debug.DrawRay(transform.position + Vector3.up * 14f, Vector3.up * m_waterCheckDistance, Color.red);
         if (isWater) {
             inWater = true;
             return true;
         }
         else {
             MyPlayer.instance.AddOxygen(MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_OXYGEN));
             inWater = false;
             return false;
         }
     }
     private void ApplyExtraTurnRotation() {
         // Turn speed blends from stationary to moving by the forward amount: 0.5 with the
         // defaults gives 270°/s.
         float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);

         if (isStrafing)
         {
             var _cameraRotation = new Vector3(0, m_Cam.transform.rotation.eulerAngles.y, 0);
             var _characterRotation = Quaternion.Euler(_cameraRotation);
             // While strafing the body yaw snaps to the camera's yaw through the Rigidbody, and
             // m_TurnAmount is not used.
             m_Rigidbody.MoveRotation(_characterRotation);
         }
         else
         {
             // m_TurnAmount is an angle in radians used as a scale: desiredMove (1,0,0) gives
             // 1.571, and with forward 0 that turns at 180 × 1.571 ≈ 283°/s.
             transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
         }
     }
     public void UpdateAnimator(float moveMagnitude) {
         if (m_Animator == null) {
             return;
         }
         // Forward and Turn are damped over 0.1 s, so the blend eases toward a new value instead
         // of jumping.
         m_Animator.SetFloat("Forward", m_ForwardAmount, 0.1f, Time.deltaTime);
         m_Animator.SetFloat("Turn", m_TurnAmount, 0.1f, Time.deltaTime);
         m_Animator.SetBool("OnGround", isGrounded);
         m_Animator.SetBool("OnWater", onWater);
         m_Animator.SetBool("InWater", inWater);
         if (!isGrounded) {
             // In the air the animator's Jump parameter tracks vertical velocity, so rising and
             // falling can be told apart.
             m_Animator.SetFloat("Jump", m_Rigidbody.velocity.y, 0.25f * 0.5f, Time.deltaTime);
         }
         else {
             // The leg for the next jump comes from the run-cycle phase: normalizedTime 0.4 plus
             // offset 0.2 is 0.6, which is at least 0.5, so JumpLeg is -1 × forward.
             float runCycle = Mathf.Repeat(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime + m_RunCycleLegOffset, 1);
             float jumpLeg = (runCycle < k_Half ? 1 : -1) * m_ForwardAmount;
             m_Animator.SetFloat("JumpLeg", jumpLeg);
         }
         isMovigPrev = isMovig;
         isMovig = moveMagnitude > 0f;
         PlayerMoveSound.instance.SetIsMove(isMovig);
         if (!isAttack) {
             // The speed multiplier applies only while moving, and attack animations keep whatever
             // speed they already have.
             m_Animator.speed = isMovig ? m_AnimSpeedMultiplier : 1f;
         }
     }
     /// <summary>
     /// Grounded with a jump request, it launches the character; grounded without one, extra
     /// gravity applies only above 5 units/s; airborne, extra gravity always applies.
     /// </summary>
     private void HandleMovement(bool jump) {
         if (isGrounded) {
             if (jump == true) {
                 isGrounded = false;
                 m_Animator.applyRootMotion = false;
                 // With forward 1 and turn 0 the launch direction is up + 0.5 × forward, so at
                 // JumpPower 12 that is 12 up and 6 forward.
                 Vector3 velocity = transform.forward * (m_ForwardAmount / 2) + transform.up + transform.right * (m_TurnAmount/2);
                 m_Rigidbody.velocity = velocity * m_JumpPower;
                 m_groundCheckDistance = m_AirGroundCheckDistance;
                 if (isGroundedPrev == true) {
                     PlayerMoveSound.instance.PlayIsGrounded(false);
                 }
                 return;
             }
             if (m_Rigidbody.velocity.magnitude > 5f) {
                 RigidbodyAddGravity();
             }
         }
         else {
             RigidbodyAddGravity();
             m_groundCheckDistance = m_AirGroundCheckDistance;
         }
     }
     private Vector3 GetDesiredMove(Vector2 InputAxis) {
         // Strafing moves along the body's axes; otherwise input is relative to the camera, whose
         // tilt is later removed by normalizing and projecting in Move.
         if (isStrafing) {
             return transform.forward * InputAxis.y + transform.right * InputAxis.x;
         }
         else {
             return m_Cam.forward * InputAxis.y + m_Cam.right * InputAxis.x;
         }
     }
     private float GetTurnAmount(Vector3 desiredMove) {
         if (isStrafing) {
             return desiredMove.x;
         }
         else {
             // Angle of the move from local forward in radians: straight back (0,0,-1) gives π.
             return Mathf.Atan2(desiredMove.x, desiredMove.z);
         }
     }
     private void RigidbodyAddGravity() {
         // Rigidbody gravity already supplies one times gravity, so only the difference is added:
         // multiplier 10 adds 9×, 1 adds nothing and 0 cancels gravity.
         Vector3 extraGravityForce = (Physics.gravity * m_GravityMultiplier) - Physics.gravity;
         m_Rigidbody.AddForce(extraGravityForce);
     }
     public void SetStateSpeed(float value) {
         m_Animator.SetFloat("stateSpeed", value);
     }

     public void AttackButtonClick() {
         if (!isGrounded && !inWater && !onWater) {
             return;
         }
         // Attacking from water re-equips weapons at once. After 0.5 s both water flags are
         // cleared, and after 1 s _weaponDisabled is cleared.
         if (inWater || onWater)
         {
             EquipmentController.ReEquipWeaponsNoAnimation();
             Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => {
                 _weaponDisabled = false;
             });
             Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => {
                 inWater = false;
                 onWater = false;
             });
         }
         PlayerSound.PlayerAttack();
         m_Animator.SetBool("Attack", true);
         // The integer overload of Random.Range excludes the upper bound, so AttackType is 0 or 1.
         m_Animator.SetFloat("AttackType", UnityEngine.Random.Range(0, 2));
     }

     public void AttackDistanceButtonClick() {
         if (!isGrounded && !inWater && !onWater) {
             return;
         }
         m_Animator.SetBool("AttackDistance", true);
     }

     /// <summary>
     /// Turning battle on schedules it to switch off after the delay. Any pending switch-off is
     /// cancelled first, so the latest call decides when battle ends.
     /// </summary>
     public void SetInAttackAnim(bool value, float delay = 0f) {
         inButtle = value;
         m_Animator.SetFloat("InBattle", value ? 1f : 0f);
         if(value) {
             CancelInvoke("SetInAttackAnimFalse");
             Invoke("SetInAttackAnimFalse", delay);
         }
     }

     private void SetInAttackAnimFalse() {
         SetInAttackAnim(false);
     }

     public void SetAttackAnimFalse() {
         m_Animator.SetBool("Attack", false);
     }

     public void SetAttackDistanceFalse() {
         m_Animator.SetBool("AttackDistance", false);
     }

     public void SetCraft(bool value) {
         m_Animator.SetBool("Craft", value);
     }


     public void ActionButtonClick() {
         if (!isGrounded && !inWater && !onWater) {
             return;
         }
         m_Animator.SetBool("Action", true);
     }

     public void ActionButtonClickFalse() {
         m_Animator.SetBool("Action", false);
     }

     public void SetDeathAnim(float value) {
         m_Animator.SetFloat("Death", value);
         inWater = false;
         onWater = false;
         SceneController.instance.UnderwaterPanel.Hide();
     }

     /// <summary>
     /// Maps the held weapon to a WeaponType value by name: a right-arm Axe 2, Kirk 3, Sword or
     /// Hammer 4; with no right-arm item, a two-handed Pike 5 or Bow 1. No item, or a name that
     /// matches none of these, leaves 0.
     /// </summary>
     public void SwitchWeaponType() {
         var to_type = 0f;
         var right_arm = MyPlayer.instance.items.GetItemInSlot(EquipedSlot.RightArm);
         if (right_arm == null) {
             var both_arm = MyPlayer.instance.items.GetItemInSlot(EquipedSlot.BothArm);
             if (both_arm == null) {
                 to_type = 0f;
             }
             else {
                 if (both_arm.itemInfo.itemName.Contains("Pike")) {
                     to_type = 5f;
                 }
                 else if (both_arm.itemInfo.itemName.Contains("Bow")) {
                     to_type = 1f;
                 }
             }
         }
         else {
             if (right_arm.itemInfo.itemName.Contains("Axe")) {
                 to_type = 2f;
             }
             else if (right_arm.itemInfo.itemName.Contains("Kirk")) {
                 to_type = 3f;
             }
             else if (right_arm.itemInfo.itemName.Contains("Sword") || right_arm.itemInfo.itemName.Contains("Hammer")) {
                 to_type = 4f;
             }
         }
         m_Animator.SetFloat("WeaponType", to_type);
     }

     public void SwitchMovementType() { //MovementType
         float to_type;
         // A two-handed item counts as the right arm, so it plus a left-arm item gives 1.5.
         var is_right_arm = MyPlayer.instance.items.GetItemInSlotEqiped(EquipedSlot.RightArm) || MyPlayer.instance.items.GetItemInSlotEqiped(EquipedSlot.BothArm);
         var is_left_arm = MyPlayer.instance.items.GetItemInSlotEqiped(EquipedSlot.LeftArm);
         if (is_right_arm && is_left_arm) {
             to_type = 1.5f;
         }
         else if (is_right_arm && !is_left_arm) {
             to_type = 1f;
         }
         else if (!is_right_arm && is_left_arm) {
             to_type = 2f;
         }
         else {
             to_type = 0f;
         }
         m_Animator.SetFloat("MovementType", to_type);
     }

     public void Take(PlayerItemsTemplate item)
     {
         float takeSlot = GetTakeSlot(item);
         float takeStatus = GetTakeStatus(item);
         m_Animator.SetFloat("Take", takeStatus);
         m_Animator.SetFloat("TakeSlot", takeSlot);
     }

     public void SetRiding(bool value)
     {
         m_Animator.SetBool("IsRiding", value);
     }

     /// <summary>
     /// Switching view turns on the incoming model and copies the listed parameters from the
     /// outgoing animator before hiding the old model. Parameters not listed, such as Forward or
     /// Death, are not copied over.
     /// </summary>
     public void SetAnimator(bool value) {
         if (isStrafing == value) {
             return;
         }
         isStrafing = value;
         if (isStrafing) {
             modelFirst.gameObject.SetActive(true);
             m_AnimatorFirst.SetFloat("MovementType", m_AnimatorThird.GetFloat("MovementType"));
             m_AnimatorFirst.SetFloat("WeaponType", m_AnimatorThird.GetFloat("WeaponType"));
             m_AnimatorFirst.SetFloat("InBattle", m_AnimatorThird.GetFloat("InBattle"));
             m_AnimatorFirst.SetBool("Action", m_AnimatorThird.GetBool("Action"));
             m_AnimatorFirst.SetBool("Craft", m_AnimatorThird.GetBool("Craft"));
             m_AnimatorFirst.SetFloat("Take", m_AnimatorThird.GetFloat("Take"));
             m_AnimatorFirst.SetFloat("TakeSlot", m_AnimatorThird.GetFloat("TakeSlot"));
             m_AnimatorFirst.SetBool("Attack", m_AnimatorThird.GetBool("Attack"));
             m_AnimatorFirst.SetBool("IsRiding", m_AnimatorThird.GetBool("IsRiding"));
             modelThird.gameObject.SetActive(false);
         }
         else {
             modelThird.gameObject.SetActive(true);
             m_AnimatorThird.SetFloat("MovementType", m_AnimatorFirst.GetFloat("MovementType"));
             m_AnimatorThird.SetFloat("WeaponType", m_AnimatorFirst.GetFloat("WeaponType"));
             m_AnimatorThird.SetFloat("InBattle", m_AnimatorFirst.GetFloat("InBattle"));
             m_AnimatorThird.SetBool("Action", m_AnimatorFirst.GetBool("Action"));
             m_AnimatorThird.SetBool("Craft", m_AnimatorFirst.GetBool("Craft"));
             m_AnimatorThird.SetFloat("Take", m_AnimatorFirst.GetFloat("Take"));
             m_AnimatorThird.SetFloat("TakeSlot", m_AnimatorFirst.GetFloat("TakeSlot"));
             m_AnimatorThird.SetBool("Attack", m_AnimatorFirst.GetBool("Attack"));
             m_AnimatorThird.SetBool("IsRiding", m_AnimatorFirst.GetBool("IsRiding"));
             modelFirst.gameObject.SetActive(false);
         }
     }

     /// <summary>
     /// Null items and slots other than the three arm slots give 0, as does a two-handed item that
     /// is neither a Pike nor a Bow.
     /// </summary>
     public static float GetTakeSlot(PlayerItemsTemplate item) {
         float takeSlot = 0f;
         if (item != null) {
             switch (item.itemInfo.slot) {
                 case EquipedSlot.RightArm:
                     takeSlot = 1.0f;
                     break;
                 case EquipedSlot.LeftArm:
                     takeSlot = 2f;
                     break;
                 case EquipedSlot.BothArm:
                     if (item.itemInfo.itemName.Contains("Pike")) {
                         takeSlot = 3f;
                     }
                     else if (item.itemInfo.itemName.Contains("Bow")) {
                         takeSlot = 4f;
                     }
                     break;
             }
         }
         return takeSlot;
     }

     public static float GetTakeStatus(PlayerItemsTemplate item) {
         if (item == null) {
             return 0f;
         }
         // 0 means no item, 1 an equipped item and 2 one that is not equipped.
         return item.isEquipped ? 1 : 2;
     }
     public void RemoveAllWaterEffect() {
         // Runs only after Swim has set _waterEffect. With no Bubbles assigned, it clears the flag
         // but returns before the colliders or water flags are touched.
         if(!_waterEffect)
             return;
         _waterEffect = false;
         if (Bubbles == null) {
             return;
         }
         Bubbles.gameObject.SetActive(false);
         WaterSplash.gameObject.SetActive(false);
         WaterTrail.gameObject.SetActive(false);
         CapsuleCollider.gameObject.SetActive(true);
         BoxCollider.gameObject.SetActive(false);
         inWater = false;
         onWater = false;
     }
     /// <summary>
     /// Only inWater changes here; the next Move sees it and sends control to Swim.
     /// </summary>
     public void OnWaterEnter() {
         if (inWater) {
             return;
         }
         inWater = true;
         Debug.Log("InWater = " + inWater);
     }
     public void OnWaterExit() {
         inWater = false;
         Debug.Log("InWater = " + inWater);
     }
 }
