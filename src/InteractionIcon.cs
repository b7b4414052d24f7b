/*
 * Puts an icon material on this object's renderer and sets its fill through the shader float
 * _Value, fetching the renderer on first use.
 */
using UnityEngine;

public class InteractionIcon : MonoBehaviour
{
    Renderer _renderer;

    public Renderer Renderer
    {
        get
        {
            if (_renderer == null)
            {
                _renderer = GetComponent<Renderer>();
            }

            return _renderer;
        }
    }
    public void Init(Material icon)
    {
        Renderer.material = icon;
    }

    public void SetFill(float fill)
    {
        Renderer.material.SetFloat("_Value", fill);
    }
}
