using UnityEngine;
using UnityEngine.UI;

// Put by SwapMaterial on the UI images that use the low (pixel) effect material: the image gets its own copy
// of the material (destroyed with it), and the material is told the image's size whenever that size changes.
public class LowEffectUpdateSize : MonoBehaviour
{
    private Graphic graphic;
    private RectTransform rectTransform;
    private Vector2 size;
    private Material material;

    void Start()
    {
        graphic = GetComponent<Graphic>();
        rectTransform = GetComponent<RectTransform>();
        if (graphic != null && graphic.material != null)
        {
            graphic.material = material = Instantiate(graphic.material);
        }
        UpdateSize();
    }

    void OnDestroy()
    {
        Destroy(material);
    }

    void LateUpdate()
    {
        if (rectTransform != null && rectTransform.rect.size != size)
        {
            UpdateSize();
        }
    }

    private void UpdateSize()
    {
        if (graphic == null || rectTransform == null)
            return;
        size = rectTransform.rect.size;
        graphic.material.SetFloat("_Width", size.x);
        graphic.material.SetFloat("_Height", size.y);
    }
}
