/*
 * Each frame, applies the current master's parameters to this object's vignette effect. It falls
 * back to the default master and does nothing when neither is set.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace LorsaDex
{
[AddComponentMenu("LorsaDex/CameraFx_Controller_Slave")]
[ExecuteInEditMode]
public class CameraFx_Controller_Slave : MonoBehaviour 
{
    VignetteAndChromaticAberration vignette;
    /// <summary>
    /// The component is looked up on first use and again whenever the cached reference is null.
    /// </summary>
    public VignetteAndChromaticAberration Vignette
    {
        get
        {
            if(vignette == null)
            {
                vignette = GetComponent<VignetteAndChromaticAberration>();
            }
            return vignette;
        }
    }

    void Update()
    {
        CameraFx_Controller_Master master = CameraFx_Controller_Master.CurrentMaster;
        if(master == null || !master.isUsable)
        {
            master = CameraFx_Controller_Master.DefaultMaster;
            if (master == null || !master.isUsable)
            {
                return;
            }
        }
        master.UpdateParameters(this);
    }
}
}
