using UnityEngine;

/// <summary>
/// Values kept across scene loads. PanoramasManager opens the tour on startMaterialToLoad when it is set.
/// </summary>
public static class ApplicationModel
{
    public static Material startMaterialToLoad;
}
