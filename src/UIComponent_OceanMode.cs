using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries no behaviour; Start and Update are both empty.
/// </summary>
public class UIComponent_OceanMode : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
