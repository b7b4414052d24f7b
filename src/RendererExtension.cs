/*
 * Manipulates one shader pass of a renderer's shared material from context-menu actions, logging
 * pass state to the console. Reset fills renderer and mat, InitializePassByID turns the Pass index
 * into PassName, and SetPassEnable applies State to that named pass. SetPassEnable also runs from
 * OnValidate and, on a camera, before and after each render. After rendering, the optional flags
 * can draw a full-screen colour-inverting quad and call SetPass SetPassTimes times.
 */
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class RendererExtension: MonoBehaviour
{
    [SerializeField]
    private Renderer renderer;
    
    [SerializeField]
    private Material mat;

    public int Pass;
    
    public bool State;
    
    [ContextMenu("initialize")]
    private void Reset()
    {
        if (!renderer)
        {
            renderer = GetComponent<Renderer>();
        }
        // sharedMaterial is the asset itself, so pass toggles affect every renderer using it.
        mat = renderer ? renderer.sharedMaterial : null;
    }

    void Start()
    {
    }

    [ContextMenu("InitializePassByID")]
    void InitializePassByID()
    {
        if (!mat)
        {
            return;
        }
        // Stores the name that SetPassEnable and SetPass later use for the pass state.
        PassName = mat.GetPassName(Pass);
        mat.SetShaderPassEnabled(PassName, State);
        Debug.LogWarning("State: " + mat.GetShaderPassEnabled(PassName));
    }
    
    [ContextMenu("Set Pass Enable ")]
    void SetPassEnable()
    {
        if (!mat)
        {
            return;
        }
        mat.SetShaderPassEnabled(PassName, State);
        Debug.LogWarning(PassName + " SetShaderPassEnabled: " + mat.GetShaderPassEnabled(PassName));

    }
    
    [ContextMenu("SetPass")]
    void SetPass()
    {
        if (!mat)
        {
            return;
        }
        Debug.LogWarning("B4 State: " + mat.GetShaderPassEnabled(PassName));
        // Material.SetPass returns whether the pass could be activated for drawing.
        Debug.LogWarning("State SetPass: " + mat.SetPass(Pass));
        Debug.LogWarning("A4 State: " + mat.GetShaderPassEnabled(PassName));
    }

    /// <summary>
    /// Unity calls OnPreRender and OnPostRender only on scripts attached to a camera.
    /// </summary>
    private void OnPostRender()
    {
        if (InverceColorEnabled)
        {
            InverceColor();
        }
        if (SetPassEnabled)
        {
            // A value of zero or below skips the loop.
            for (int i = 0; i < SetPassTimes; i++)
            {
                SetPass();
            }
        }
        
        // Reapplies State after the optional drawing above.
        SetPassEnable();
    }

    private void OnPreRender()
    {
        SetPassEnable();
    }

    private void OnValidate()
    {
        SetPassEnable();
    }
    [ContextMenu("InverceColor")]
    public void InverceColor()
    {
        if (!mat2)
        {
            // The built-in colour shader exposes blend, cull and depth properties, so these states
            // can be set per material; HideAndDontSave keeps the material out of the hierarchy and
            // scene file.
            Shader shader = Shader.Find("Hidden/Internal-Colored");
            mat2 = new Material(shader);
            mat2.hideFlags = HideFlags.HideAndDontSave;
            // Set blend mode to invert destination colors.
            mat2.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusDstColor);
            // Blending gives src × (1 − dst); with a white source each channel c becomes 1 − c,
            // e.g. 0.25 becomes 0.75.
            mat2.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
            // Don't cull back faces.
            mat2.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
            // Don't write to depth buffer.
            mat2.SetInt("_ZWrite", 0);
            // Don't do depth testing.
            mat2.SetInt("_ZTest", (int)UnityEngine.Rendering.CompareFunction.Always);
        }
        
        GL.PushMatrix();
        // The orthographic matrix maps 0 to 1 onto the viewport, so the quad below covers the
        // whole screen.
        GL.LoadOrtho();
        
        // SetPass must precede GL.Begin so the quad is drawn with mat2's blend states.
        Debug.Log("mat2 SetPass(Pass): " + mat2.SetPass(Pass));
        mat2.SetShaderPassEnabled(mat2.GetPassName(Pass), State);
        Debug.Log(mat2.GetPassName(Pass) + " mat2 GetShaderPassEnabled: " + mat2.GetShaderPassEnabled(mat2.GetPassName(Pass)));

        GL.Begin(GL.QUADS);
        GL.Vertex3(0.0f, 0.0f, 0.0f);
        GL.Vertex3(1f, 0.0f, 0.0f);
        GL.Vertex3(1f, 1f, 0.0f);
        GL.Vertex3(0.0f, 1f, 0.0f);
        GL.End();

        // Restores the matrices saved by PushMatrix so later rendering is unaffected.
        GL.PopMatrix();
    }
    public string PassName = string.Empty;
    public int SetPassTimes = 1;
    /// <summary>
    /// Both toggles share this inspector header.
    /// </summary>
    [Header("InverceColor")]
    public bool SetPassEnabled;
    [Header("InverceColor")]
    public bool InverceColorEnabled;
    public Material mat2;
}
