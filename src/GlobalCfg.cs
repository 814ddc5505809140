using UnityEngine;

public class GlobalCfg : MonoBehaviour
{
    /// <summary>
    /// Values saved in the Inspector override these defaults.
    /// </summary>
    public bool DEBUG_MODE = true;
    public float arrow_layer = -1f;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
