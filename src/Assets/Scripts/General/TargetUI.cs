/*
 * Points the player toward one world target. It uses a screen-edge marker, or an animated
 * world-space sprite near the target while the target is on screen. SetTargetPosition stores the
 * target and the animation type, creates the sprite object on first use and activates the
 * component. Each physics step projects the target into canvas space and picks the behind-camera
 * marker, the off-screen arrow or the on-screen sprite. It also clamps the marker inside the
 * canvas, sizes it by camera distance and updates the distance text. Within MIN_DIST of the player
 * it raises the target-found event and disables itself. _lastRoutine tracks the single running
 * sprite coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TargetUI : MonoBehaviour
{
    public enum TargetAnimationType
    {
        Axe,
        Leaf,
        Spear,
    }

    /// <summary>
    /// This is the player-to-target distance at which the target counts as found. It is static, so
    /// all instances share it.
    /// </summary>
    public static float MIN_DIST = 30;
    
    public RectTransform mainCanvas;
    public RectTransform marker;
    public RectTransform textParent;
    public Image AxeTarget;
    public float minSize = 25;
    public float maxSize = 50;
    public Text textDist;
    public Sprite arrowSprite;
    public Sprite upDownSprite;
    public Sprite targetSprite;
    /// <summary>
    /// This multiplies half the marker's width to give the margin kept from the canvas edges.
    /// </summary>
    public float down_scale = 1;
    private Vector3 targetPosition;
    public Image markerIcon;
    private Camera _camera;

    public GameObject AxeTargetPrefab;
    public List<Sprite> AxeAnimationSprites;
    public List<Sprite> LeafAnimationSprites;
    public List<Sprite> SpearAnimationSprites;

    Vector3 newPos;
    float upDown;
    float textParentAngle;
    float width;
    float height;
    float canvasScale;

    GameObject _axeTarget;
    SpriteRenderer _axeSpriteRenderer;
    Rect rect;
    /// <summary>
    /// Hides Component.transform with this object's RectTransform, which Start assigns.
    /// </summary>
    RectTransform transform;
    private TargetAnimationType _animationType;
    private Coroutine _lastRoutine;

    /// <summary>
    /// Canvas size and scale are read once here, and the on-screen rect is built from them.
    /// </summary>
    void Start()
    {
        canvasScale = mainCanvas.transform.localScale.x;
        width = mainCanvas.sizeDelta.x;
        height = mainCanvas.sizeDelta.y;
        transform = GetComponent<RectTransform>();
        rect = new Rect(0, 0, width, height);
        AxeTarget.gameObject.SetActive(false);
        _camera = Camera.main;
        // Starts hidden until SetTargetPosition activates it.
        Disable();
    }

    /// <summary>
    /// FixedUpdate uses _axeTarget, which only this method creates, so the pointer should be shown
    /// through here.
    /// </summary>
    public void SetTargetPosition(Vector3 position, TargetAnimationType animationType)
    {
        if (_axeTarget == null)
        {
            _axeTarget = Instantiate(AxeTargetPrefab);
            _axeSpriteRenderer = _axeTarget.GetComponent<SpriteRenderer>();
        }

        _axeTarget.transform.forward = Camera.main.transform.forward;
        var closestPosition = SceneIsland.instance.player.position - position;
        // The sprite sits 20 units from the target toward the player and 5 units up, facing the
        // same way as the camera.
        _axeTarget.transform.position = position + closestPosition.normalized * 20 + Vector3.up * 5;
        
        targetPosition = position;
        gameObject.SetActive(true);
        _animationType = animationType;
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        // Dividing by the canvas scale turns screen pixels into canvas units, which matches the
        // rect built in Start.
        Vector3 screenPos = _camera.WorldToScreenPoint(targetPosition)/canvasScale;
        newPos = screenPos;
        upDown = 1;

        // Points behind the camera project mirrored, so the position is negated. The marker is
        // pinned to the bottom edge when the camera is above the target. It is pinned to the top
        // edge when the camera is below, with upDown flipping the rotation.
        if (Behind(targetPosition))
        {
            if (_lastRoutine != null)
            {
                StopCoroutine(_lastRoutine);
                _lastRoutine = null;
            }
            _axeTarget.gameObject.SetActive(false);
            marker.gameObject.SetActive(true);
            textParentAngle = -90;
            screenPos = -screenPos;
            if (_camera.transform.position.y > targetPosition.y)
            {
                newPos = new Vector3(screenPos.x, 0, 0);
            }
            else
            {
                upDown = -1;
                newPos = new Vector3(screenPos.x, height, 0);
            }

            markerIcon.sprite = upDownSprite;
        }
        else
        {
            // On screen, the marker hides and the sprite is shown and placed again each step. An
            // animation starts only if none is running.
            if (rect.Contains(screenPos))
            {
                marker.gameObject.SetActive(false);
                _axeTarget.gameObject.SetActive(true);
                _axeTarget.transform.forward = Camera.main.transform.forward;
                var closestPosition = SceneIsland.instance.player.position - targetPosition;
                _axeTarget.transform.position = targetPosition + closestPosition.normalized * 20 + Vector3.up * 5;

                if (_lastRoutine == null)
                {
                    switch (_animationType)
                    {
                        case TargetAnimationType.Axe:
                            _lastRoutine = StartCoroutine(AxeAnimation(4));
                            break;
                        case TargetAnimationType.Leaf:
                            _lastRoutine = StartCoroutine(LeafAnimation(4));
                            break;
                        case TargetAnimationType.Spear:
                            _lastRoutine = StartCoroutine(SpearAnimation(4));
                            break;
                    }
                }
            }
            else
            {

                // Off screen in front of the camera, any sprite animation stops and the arrow
                // marker shows at the clamped edge position.
                if (_lastRoutine != null)
                {
                    StopCoroutine(_lastRoutine);
                    _lastRoutine = null;
                }
                _axeTarget.gameObject.SetActive(false);
                marker.gameObject.SetActive(true);
                textParentAngle = -90;
                markerIcon.sprite = arrowSprite;
            }
        }

        // The clamp keeps the marker centre at least half its width times down_scale from each
        // edge.
        float size = transform.sizeDelta.x / 2;
        newPos.x = Mathf.Clamp(newPos.x, size * down_scale, width - size * down_scale);
        newPos.y = Mathf.Clamp(newPos.y, size * down_scale, height - size * down_scale);
        float dist = Vector3.Distance(_camera.transform.position, targetPosition);
        // Size shrinks by one unit per 4 units of camera distance; for example 100 away gives 50 -
        // 25 = 25, kept between minSize and maxSize.
        float newSize = maxSize - dist / 4;
        newSize = Mathf.Clamp(newSize, minSize, maxSize);
        transform.sizeDelta = new Vector2(newSize, newSize);

        // The arrow points from the clamped position toward the true projection. On screen the
        // rotation is reset to identity.
        Vector3 offset = screenPos - newPos;
        float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle * upDown, Vector3.forward);
        if (rect.Contains(screenPos))
        {
            transform.rotation = Quaternion.identity;
        }
        
        var distPlayerToTarget = Vector3.Distance(SceneIsland.instance.player.position, targetPosition);
        // The distance shows as world units over 10 with two decimals; for example 153 units reads
        // 15.30.
        textDist.text = (distPlayerToTarget / 10).ToString("F2");
        textParent.transform.localRotation = Quaternion.Euler(0, 0, textParentAngle);
        textDist.transform.rotation = Quaternion.Euler(0, 0, 0);
        transform.anchoredPosition = newPos;

        if (distPlayerToTarget < MIN_DIST)
        {
            WorldEvents.TargetFind();
            Disable();
        }
    }

    /// <summary>
    /// A point is behind when its direction from the camera has a negative dot product with the
    /// camera's forward.
    /// </summary>
    bool Behind(Vector3 point)
    {
        bool retval = false;
        Vector3 fwd = _camera.transform.TransformDirection(Vector3.forward);
        Vector3 toOther = point - _camera.transform.position;

        if (Vector3.Dot(fwd, toOther) < 0)
        {
            retval = true;
        }

        return retval;
    }

    /// <summary>
    /// Shows each sprite for 0.03 s of real time with a 0.1 s pause between cycles, at three times
    /// scale. The loop has no exit of its own and ends when stopped from FixedUpdate or when the
    /// object is disabled.
    /// </summary>
    public IEnumerator AxeAnimation(int iterations)
    {

        _axeTarget.transform.localScale = Vector3.one * 3;

        while (true)
        {
            foreach (var sprite in AxeAnimationSprites)
            {
                _axeSpriteRenderer.sprite = sprite;
                yield return new WaitForSecondsRealtime(0.03f);
            }

            yield return new WaitForSecondsRealtime(0.1f);

            iterations--;
        }
    }

    /// <summary>
    /// Runs the same cycle as AxeAnimation with the leaf sprites at five times scale.
    /// </summary>
    public IEnumerator LeafAnimation(int iterations)
    {
        _axeTarget.transform.localScale = Vector3.one * 5;

        while (true)
        {
            foreach (var sprite in LeafAnimationSprites)
            {
                _axeSpriteRenderer.sprite = sprite;
                yield return new WaitForSecondsRealtime(0.03f);
            }

            yield return new WaitForSecondsRealtime(0.1f);

            iterations--;

        }
    }

    /// <summary>
    /// Runs the same cycle with the spear sprites at three times scale.
    /// </summary>
    public IEnumerator SpearAnimation(int iterations)
    {
        _axeTarget.transform.localScale = Vector3.one * 3;
        
        while (true)
        {
            foreach (var sprite in SpearAnimationSprites)
            {
                _axeSpriteRenderer.sprite = sprite;
                yield return new WaitForSecondsRealtime(0.03f);
            }

            yield return new WaitForSecondsRealtime(0.1f);

            iterations--;
        }
    }

    /// <summary>
    /// Disabling the object ends its coroutines. Clearing _lastRoutine lets the next on-screen step
    /// start a fresh animation.
    /// </summary>
    void OnDisable()
    {
        if (_axeTarget)
        {
            _axeTarget.gameObject.SetActive(false);
        }
        _lastRoutine = null;
    }
}
