/*
 * Build menu panel that starts hidden. Showing it fills the recipe list in
 * buildRecepiesUIController and hiding it clears that list, so the field must be set before
 * Initialize runs.
 */
using GALMEZA.Portable.UI;
using UnityEngine;


public class BuildMenuUIController : UIControllerParent
{
    public BuildRecepiesUIController buildRecepiesUIController;
    public override void Initialize()
    {
        base.Initialize();
        SetActive(false);
    }

    public override void SetActive( bool state )
    {
        base.SetActive(state);
        if(state)
        {
            buildRecepiesUIController.Init();
        }
        else
        {
            buildRecepiesUIController.Close();
        }
    }
}
