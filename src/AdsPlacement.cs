using UnityEngine;

public class AdsPlacement : MonoBehaviour, ICleanable
{
    /// <summary>
    /// Shown only while ads are in use. Call again to refresh after that setting changes.
    /// </summary>
    public void Clean() {
        if(PrefInfo.IsUsingAd()) {
            gameObject.active = true;
            return;
        }
        gameObject.active = false;
    }
    // Start is called before the first frame update
    void Start(){
        Clean();
    }
}
