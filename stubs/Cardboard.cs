// Stand-in for the Cardboard SDK, which can't be had here and is not rebuilt: only what the scripts
// in src/ and the example's host part call.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public static Cardboard sdk;

    // The phone's orientation from its sensors; the host sets it as the phone turns.
    public static Quaternion deviceOrientation = Quaternion.identity;

    public bool VRModeEnabled;
    Quaternion recentering = Quaternion.identity;

    public Cardboard() => sdk = this;

    internal Quaternion headOrientation => recentering * deviceOrientation;

    /// <summary>Makes the present heading forward again.</summary>
    public void Recenter() => recentering = Quaternion.Euler(0, -deviceOrientation.eulerAngles.y, 0);
}

public class CardboardHead : MonoBehaviour
{
    public bool trackRotation = true;
    public Transform target;

    void Update()
    {
        if (trackRotation)
            transform.rotation = (target ? target.rotation : Quaternion.identity) * Cardboard.sdk.headOrientation;
    }
}
