using UnityEngine;

/// <summary>
/// The scene's weather and light settings; NeedTruckLight is set on the scene's object.
/// </summary>
public class AtmosphereManager : MonoBehaviour
{
    public bool NeedTruckLight;
}
