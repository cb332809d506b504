/*
 * Drives the controls shown while riding a tamed pet. While enabled it registers a flying virtual
 * axis, polls three routines every 0.1 s (held action and auto-target, button visibility, range
 * check) and listens for animal despawn and pet death. Pointer presses forwarded from
 * PanelOnPointerEvent raycast into the scene to select an animal within the pet's stopping
 * distance. Tapping the selected object again attacks it. ActionAttackStart marks the pet busy and
 * runs a cooldown fill until ActionEnd clears it. The move buttons write +1, −1 or 0 to the
 * virtual axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInteractionRide : MonoBehaviour
{
    /// <summary>
    /// Interval for all polling routines and the step subtracted from the cooldown timer each tick.
    /// </summary>
    private const float WAIT_TIME = 0.1f;

    public bool isShow;
    /// <summary>
    /// Set by BtnActionDown and BtnActionUp. While it is true, AutoTargetRepeating repeats the
    /// action click every tick.
    /// </summary>
    public bool btnActionIsDown;
    
    public GameObject btnMoveUp;
    public GameObject btnMoveDown;
    public GameObject btnRun;

    public Button btnUnSaddle;
    public Button btnAction;
    public Sprite spSword;
    public Sprite spSwordAttack;
    public Image imgActionCD;
    private Image imgAction;

    private Transform selectObject;
    /// <summary>
    /// Non-null only when selectObject is a tagged animal with an AnimalObject component. The
    /// attack target and despawn matching depend on it.
    /// </summary>
    private UniqueObject _uniqueObject;
    
    private float delay;
    private float time;

    void OnEnable()
    {
        isShow = true;
        CreateVirtualAxes();

        // InvokeRepeating finds methods by name, so these strings must match the method names
        // exactly and the same strings are cancelled in OnDisable.
        InvokeRepeating("AutoTargetRepeating", WAIT_TIME, WAIT_TIME);
        InvokeRepeating("UpdateBtnsStatus", WAIT_TIME, WAIT_TIME);
        InvokeRepeating("CheckDistance", WAIT_TIME, WAIT_TIME);

        Events.instance.AddListener<EventAnimalDespawn>(ActionAnimalDespawn);
        Events.instance.AddListener<EventTamePetDie>(TamePetDieListener);

        // Refreshes the buttons at once instead of waiting for the first 0.1 s tick.
        UpdateBtnsStatus();
    }

    void OnDisable()
    {
        isShow = false;
        DestroyVirtualAxes(); ;

        CancelInvoke("AutoTargetRepeating");
        CancelInvoke("UpdateBtnsStatus");
        CancelInvoke("CheckDistance");

        UpdateBtnsStatus();

        Events.instance.RemoveListener<EventAnimalDespawn>(ActionAnimalDespawn);
        Events.instance.RemoveListener<EventTamePetDie>(TamePetDieListener);
    }

    void ActionAnimalDespawn(EventAnimalDespawn res)
    {
        // Only a despawn of the currently selected animal matters. It is also removed from the
        // pet's auto-target list so it is not picked again.
        if (_uniqueObject != null && _uniqueObject.uniqueId == res.objectUniqueId)
        {
            SceneIsland.instance.tameManager.petController.componentManager.autoTarget.Remove(selectObject);
            ClearSelectObject();
        }
    }

    void TamePetDieListener(EventTamePetDie arg)
    {
        SceneController.instance.panelInteractionTame.PetDie();
    }
    
    void UpdateActionCD()
    {
        // With delay 1 s the fill drops to 0.9 after the first tick, 0.8 after the second, and so
        // on.
        time -= WAIT_TIME;
        imgActionCD.fillAmount = time / delay;
    }
    
    /// <summary>
    /// A miss does nothing. A hit out of range clears the selection, a hit on the selected object
    /// attacks, and any other hit becomes the new selection and is classified by CheckAll.
    /// </summary>
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {   
        RaycastHit hit = new RaycastHit();

        Ray ray = Camera.main.ScreenPointToRay(eventData.position);
        if (!Physics.Raycast(ray, out hit))
            return;

        if (!InRange(hit.transform))
        {
            ClearSelectObject();
            return;
        }

        if (selectObject != null && selectObject.Equals(hit.transform))
        {
            BtnActionClick();
            return;
        }

        selectObject = hit.transform;

        CheckAll();
    }
    
    /// <summary>
    /// A selection survives only if it is an animal. Anything else is dropped and the action icon
    /// reverts to the plain sword.
    /// </summary>
    void CheckAll()
    {
        if (selectObject == null)
        {
            ClearSelectObject();
            return;
        }

        if (CheckAnimal())
            return;

        ClearSelectObject();

        return;
    }
    
    bool CheckAnimal()
    {
        // CompareTo returns 0 only on an exact match, so the tag must be exactly "Animals".
        if (selectObject.tag.CompareTo("Animals") != 0)
            return false;
        
        _uniqueObject = selectObject.GetComponent<AnimalObject>();
        
        if (_uniqueObject == null)
            return false;

        SetActionImage(spSwordAttack);

        return true;
    }

    public void BtnActionDown()
    {
        btnActionIsDown = true;
    }

    public void BtnActionUp()
    {
        btnActionIsDown = false;
    }

    public void BtnActionClick()
    {
        // isBusy stays true from ActionAttackStart until ActionEnd, so clicks during the cooldown
        // are dropped.
        if (SceneIsland.instance.tameManager.petController.isBusy)
            return;

        if (_uniqueObject != null)
        {
            SceneIsland.instance.tameManager.AttackButtonClick();
            return;
        }

        SceneIsland.instance.tameManager.AttackButtonClick();
    }

    /// <summary>
    /// Both scheduled calls are cancelled before being rescheduled, so starting a new attack
    /// mid-cooldown does not let an earlier ActionEnd cut the new one short.
    /// </summary>
    public void ActionAttackStart(float delay)
    {
        ActionEvent();
        SceneIsland.instance.tameManager.petController.isBusy = true;
        imgActionCD.fillAmount = 1;
        this.delay = time = delay;

        CancelInvoke("ActionEnd");
        Invoke("ActionEnd", delay);

        CancelInvoke("UpdateActionCD");
        InvokeRepeating("UpdateActionCD", WAIT_TIME, WAIT_TIME);
    }

    void ActionEvent()
    {
        if (_uniqueObject != null)
        {
            SceneIsland.instance.tameManager.petController.SetTarget(_uniqueObject.transform);
        }
        else
        {
            // With no animal selected the pet is given a null target.
            SceneIsland.instance.tameManager.petController.SetTarget(null);
        }
    }

    void ActionEnd()
    {
        CancelInvoke("UpdateActionCD");
        if (SceneIsland.instance.tameManager.petController != null)
            SceneIsland.instance.tameManager.petController.isBusy = false;
        imgActionCD.fillAmount = 0;
    }
    
    private void SetActionImage(Sprite sp)
    {
        // The button's Image is looked up once and cached.
        if (imgAction == null)
        {
            imgAction = btnAction.GetComponent<Image>();
        }
        
        if (imgAction != null)
            imgAction.sprite = sp;
    }

    void ClearSelectObject()
    {
        selectObject = null;
        _uniqueObject = null;
        SetActionImage(spSword);
    }
    
    /// <summary>
    /// Drops a selection that has moved out of the pet's range. It runs only once the pet is
    /// initialised.
    /// </summary>
    void CheckDistance()
    {
        if (MyPlayer.instance.pet.IsInit && selectObject != null && !InRange(selectObject))
        {
            ClearSelectObject();
        }
    }

    bool InRange(Transform selectTransform)
    {
        if (!MyPlayer.instance.pet.IsInit)
            return false;
        if (selectTransform == null)
            return false;

        // Squared distance is compared with a squared threshold, which avoids a square root. With
        // a stopping distance of 5 (sqr 25), a target 3 and 4 away gives 25, so it is in range.
        float magnitude = (selectTransform.transform.position - SceneIsland.instance.tameManager.Pet.transform.position).sqrMagnitude;

        if (magnitude > SceneIsland.instance.tameManager.petController.stoppingDistanceSqr)
            return false;

        return true;
    }

    void AutoTargetRepeating()
    {
        // Holding the action button repeats the click every 0.1 s. BtnActionClick ignores clicks
        // while the pet is busy.
        if (btnActionIsDown)
        {
            BtnActionClick();
        }

        // Auto-targeting runs only without a manual selection. The pet is given the auto target
        // even when it is out of range, but the panel selects it only once it is in range.
        if (MyGameManager.autoTarget && selectObject == null)
        {
            SceneIsland.instance.tameManager.petController.SetTarget(SceneIsland.instance.tameManager.petController.componentManager.autoTarget.GetTaret());
            if (InRange(SceneIsland.instance.tameManager.petController.TargetObject))
            {
                selectObject = SceneIsland.instance.tameManager.petController.TargetObject;
                CheckAll();
            }
            
        }
    }
    
    void OnApplicationFocus(bool focusStatus)
    {
        // Losing focus can swallow the pointer-up event, so the held flag is cleared here to keep
        // the action from repeating.
        if (!focusStatus) 
            btnActionIsDown = false;
    }

    void UpdateBtnsStatus()
    {
        // Each ability flag requires riding and a template. The three state flags below also
        // require a live pet controller.
        bool canFly = MyPlayer.instance.pet.isRiding &&
                      MyPlayer.instance.pet.template != null &&
                      MyPlayer.instance.pet.template.tame.can_fly;

        bool canSwim = MyPlayer.instance.pet.isRiding &&
                       MyPlayer.instance.pet.template != null &&
                       MyPlayer.instance.pet.template.tame.canSwim;

        bool canUnderwater = MyPlayer.instance.pet.isRiding &&
                             MyPlayer.instance.pet.template != null &&
                             MyPlayer.instance.pet.template.tame.canUnderwater;

        bool canBottom = MyPlayer.instance.pet.isRiding &&
                         MyPlayer.instance.pet.template != null &&
                         MyPlayer.instance.pet.template.tame.canBottom;

        bool isFly = MyPlayer.instance.pet.isRiding &&
                     SceneIsland.instance.tameManager.petController != null &&
                     SceneIsland.instance.tameManager.petController.isFly;

        bool inWater = MyPlayer.instance.pet.isRiding &&
                       SceneIsland.instance.tameManager.petController != null &&
                       SceneIsland.instance.tameManager.petController.inWater;

        bool onWater = MyPlayer.instance.pet.isRiding &&
                       SceneIsland.instance.tameManager.petController != null &&
                       SceneIsland.instance.tameManager.petController.onWater;

        // A pet with canBottom hides both vertical buttons, whatever else it can do.
        if (canBottom)
        {
            btnMoveUp.SetActive(false);
            btnMoveDown.SetActive(false);
        }
        else
        {
            btnMoveUp.SetActive(canFly || inWater);
            // Down is shown when flying with the fly ability, on the surface with the underwater
            // ability, or already in water.
            btnMoveDown.SetActive(isFly && canFly || onWater && canUnderwater || inWater);
        }

        // Run is hidden while flying. Otherwise it is hidden on or in water unless the pet has
        // canBottom, which forces it back on.
        if (!isFly || !canFly)
        {
            if (onWater || inWater)
            {
                btnRun.SetActive(false);
            }
            else
            {
                btnRun.SetActive(true);
            }
            if (canBottom)
            {
                btnRun.SetActive(true);
            }
        }
        else
        {
            btnRun.SetActive(false);
        }

        // Dismounting is blocked while the pet is flying.
        btnUnSaddle.interactable = !isFly;
    }
    
    #region FLYING

    // Virtual axes & controls used by mobile users
    public const string FLYING_AXIS_NAME = "FlyingVirtualAxis";
    /// <summary>
    /// Created in OnEnable and removed in OnDisable, so the move buttons only work while the panel
    /// is enabled.
    /// </summary>
    private UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis m_flyingVirtualAxis;

    public void BtnMoveUpPointerDown()
    {
            m_flyingVirtualAxis.Update(1);
            // Update stores the value on the axis, and SetAxis publishes it under the axis name
            // for input readers.
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxis(FLYING_AXIS_NAME, m_flyingVirtualAxis.GetValue);
    }
    public void BtnMoveDownPointerDown()
    {
            m_flyingVirtualAxis.Update(-1);
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxis(FLYING_AXIS_NAME, m_flyingVirtualAxis.GetValue);
    }
    public void BtnMovePointerUp()
    {
            m_flyingVirtualAxis.Update(0);
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxis(FLYING_AXIS_NAME, m_flyingVirtualAxis.GetValue);
    }

    private void CreateVirtualAxes()
    {
        // Create new axes based on axes to use
        m_flyingVirtualAxis = new UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis(FLYING_AXIS_NAME);
        // register the axes
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.RegisterVirtualAxis(m_flyingVirtualAxis);
    }

    private void DestroyVirtualAxes()
    {
        //delete virtual axes used on multitouch controls
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.UnRegisterVirtualAxis(FLYING_AXIS_NAME);
        // Unregisters by name first, then removes the axis object itself.
        m_flyingVirtualAxis.Remove();
    }

    public void OnWaterEnter()
    {
        // The environment hooks below each refresh the buttons at once instead of waiting for the
        // next tick.
        UpdateBtnsStatus();
    }

    public void OnGroundEnter()
    {
        UpdateBtnsStatus();
    }

    public void OnWaterSwimming()
    {
        UpdateBtnsStatus();
    }

    public void UnderWaterSwimming()
    {
        UpdateBtnsStatus();
    }
    #endregion
}
