/*
 * Drives the player character beyond plain walking. It counts camera turning and moving time to
 * advance the first tutorial steps. It also moves the player onto and off a ridden pet and
 * switches between first and third person. Riding parents the player under the pet and turns off
 * his own control and physics. Unriding restores the parent saved in Start. Each of these ends by
 * choosing the camera's rotation space: the first-person pivot, the ridden pet, or the default.
 */
using Survival.Interface.Game.Tutorial;
using UnityEngine;

public class UserControlPerson : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to awake is the one reached.
    /// </summary>
    public static UserControlPerson instance;

    // what the first tutorial steps ask of the player
    private const float CAMERA_STEPS = 90f;
    private const float MOVE_STEPS = 2f;

    public ThirdPersonCharacter m_Character;
    public ThirdPersonCameraController m_CameraController;

    private Transform _parent;
    private Vector3 _cameraForward;
    /// <summary>
    /// _cameraSteps sums the degrees the camera forward has turned, so 90 means a quarter turn in
    /// total. _moveSteps sums seconds spent moving.
    /// </summary>
    private float _cameraSteps;
    private float _moveSteps;

    public bool isFirst { get; private set; }

    // the player runs unless he walks (Shift) or fights
    public bool isRunning
    {
        get { return !Input.GetKey(KeyCode.LeftShift) && !m_Character.inButtle; }
    }

    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Quaternion rotation
    {
        get { return transform.rotation; }
        set { transform.rotation = value; }
    }

    private void Awake()
    {
        instance = this;
        if (m_Character == null)
        {
            m_Character = GetComponent<ThirdPersonCharacter>();
        }
    }

    private void Start()
    {
        _parent = transform.parent;
        _cameraForward = m_CameraController.transform.forward;
    }

    private void Update()
    {
        // The angle is taken every frame, even outside the tutorial. This keeps the stored
        // direction current, so turning done before a tutorial step is not counted.
        Vector3 cameraForward = m_CameraController.transform.forward;
        float turn = Vector3.Angle(_cameraForward, cameraForward);
        _cameraForward = cameraForward;

        if (!MyPlayer.instance.tutorial.isEnable)
        {
            return;
        }
        switch (MyPlayer.instance.tutorial.TutorialStep)
        {
            case TutorialSteps.CameraMovement:
                // Vector3.Angle has no sign, so left and right turns both add up; for example, 45
                // and then 50 degrees reach 95 and advance the step.
                _cameraSteps += turn;
                if (_cameraSteps >= CAMERA_STEPS)
                {
                    NextTutorialStep();
                }
                break;
            case TutorialSteps.PlayerMovement:
                if (m_Character.isMovig)
                {
                    _moveSteps += Time.deltaTime;
                }
                if (_moveSteps >= MOVE_STEPS)
                {
                    NextTutorialStep();
                }
                break;
        }
    }

    private void NextTutorialStep()
    {
        // Counters are cleared first so the next step starts from zero.
        ResetSteps();
        SceneTutorial.instance.tutorialController.NextStep();
    }

    public void ResetSteps()
    {
        _cameraSteps = 0;
        _moveSteps = 0;
    }

    public void SetPosition(Vector3 pos, Quaternion rot)
    {
        position = pos;
        rotation = rot;
        var body = GetComponent<Rigidbody>();
        if (body != null)
        {
            body.velocity = Vector3.zero;
        }
    }

    // first or third person
    public void SetAnimator(bool first)
    {
        isFirst = first;
        m_Character.SetAnimator(first);
        if (first)
        {
            m_CameraController.SetCameraOffset(Vector3.zero);
        }
        else
        {
            m_CameraController.ResetCameraOffset();
        }
        // While riding, the pet stays the camera space in third person.
        UpdateCameraSpace(MyPlayer.instance.pet.isRiding ? transform.parent : null);
    }

    public void SetRide(GameObject pet)
    {
        if (pet == null)
        {
            return;
        }
        MyPlayer.instance.pet.isRiding = true;
        SetControl(false);
        // Not keeping the world pose, and then zeroing the local pose, puts the player exactly on
        // the pet's origin, facing its way.
        transform.SetParent(pet.transform, false);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        m_Character.SetRiding(true);

        var petController = pet.GetComponent<PetController>();
        if (petController != null)
        {
            petController.UpdateRiding();
        }
        UpdateCameraSpace(pet.transform);
    }

    public void SetUnRide(GameObject pet)
    {
        MyPlayer.instance.pet.isRiding = false;
        Vector3 pos = position;
        // Only the yaw of the ridden pose is kept, so the player stands upright after dismounting;
        // SetPosition also zeroes any Rigidbody velocity.
        float heading = rotation.eulerAngles.y;
        transform.SetParent(_parent, true);
        SetPosition(pos, Quaternion.Euler(0f, heading, 0f));
        m_Character.SetRiding(false);
        SetControl(true);

        if (pet != null)
        {
            var petController = pet.GetComponent<PetController>();
            if (petController != null)
            {
                petController.UpdateRiding();
                petController.ResetRotationX();
            }
        }
        UpdateCameraSpace(null);
    }

    // while riding the pet carries the player: no own walking and physics
    private void SetControl(bool value)
    {
        m_Character.SetKinematic(!value);
        var control = GetComponent<ThirdPersonUserControl>();
        if (control != null)
        {
            control.enabled = value;
        }
    }

    private void UpdateCameraSpace(Transform ride)
    {
        // First person always uses the character's first-person pivot, whether riding or not.
        if (isFirst)
        {
            m_CameraController.SetRotationSpace(m_Character.CameraPaviotFirst);
        }
        else if (ride != null)
        {
            m_CameraController.SetRotationSpace(ride);
        }
        else
        {
            m_CameraController.ResetRotationSpace();
        }
    }
}
