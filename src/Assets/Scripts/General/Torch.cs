/*
 * Flickers a torch light by sampling the curve ac over a repeating three-second timer each physics
 * step. It keeps the particle object, the parent's third child, switched on. Start also reads the
 * durability from the torch template and divides it over 300 seconds.
 */
using UnityEngine;

public class Torch : MonoBehaviour
{
    private Light point;
    private GameObject ps;
    private float timer;
    public AnimationCurve ac;

    private const float torchMaxTime = 300f;
    private float torchMaxDurability;
    private float DurabilityInSecond;

    void Start()
    {
        torchMaxDurability = ParseObjects.instance.items.GetTemplate("Torch").durability;
        DurabilityInSecond = torchMaxDurability / torchMaxTime;
        point = GetComponent<Light>();
        ps = transform.parent.GetChild(2).gameObject;
    }

    void FixedUpdate()
    {
        if (!ps.activeSelf)
        {
            ps.SetActive(true);
        }

        timer += Time.fixedDeltaTime;
        if (timer >= 3) timer = 0;
        point.intensity = ac.Evaluate(timer);
    }
}
