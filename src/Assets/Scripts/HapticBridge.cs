/*
 * Forwards a haptic impact request, carrying one of five strength levels, to a native iOS
 * function, and does nothing on any other runtime platform.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class HapticBridge : MonoBehaviour {

    public enum vibrateStrengths {
        none,
        lighter,
        light,
        medium,
        heavy,
    }
    public vibrateStrengths vibrateStrength;

    #region iOS Native Calls (DO NOT MODIFY)

    [DllImport("__Internal")]
    private static extern void _iosShapticImpactOccured(vibrateStrengths impactLevel);

    #endregion

    public void iosShapticImpactOccured(vibrateStrengths impactLevel) {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            _iosShapticImpactOccured(impactLevel);
        }
    }

}
