using UnityEngine;

/// <summary>
/// While scroll is on, slides the main texture of the renderer's material by speedZ per second,
/// along the mesh's length (its Z axis, the texture's V).
/// </summary>
public class TextureScroll : MonoBehaviour
{
    public bool scroll;
    public float speedZ;

    private Material scrollMaterial;

    private void Awake()
    {
        scrollMaterial = GetComponent<Renderer>().material;
    }

    private void Update()
    {
        if (scroll)
        {
            Vector2 offset = scrollMaterial.mainTextureOffset;
            scrollMaterial.mainTextureOffset = new Vector2(offset.x, offset.y + speedZ * Time.deltaTime);
        }
    }
}
