using UnityEngine;

/// <summary>
/// Copies the colour of another renderer onto this object's renderer every frame.
/// </summary>
public class LanrarelCopySpriteRender : MonoBehaviour
{
    public SpriteRenderer m_sprite_render;
    private SpriteRenderer m_this_render;

    // Use this for initialization
    void Start()
    {
        m_this_render = this.gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        m_this_render.color = m_sprite_render.color;
    }
}
