/*
 * Keeps one post-processing volume reference on a Singleton-derived component; its enable and
 * disable hooks are empty.
 */
using PG.Patterns;
using PG.Utils.Services.Abstract;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessManager : Singleton<PostProcessManager>
{
  
    public PostProcessVolume _stealthVolume;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
}
