using UnityEngine;
using UnityEngine.UI;

public class SaleTag : MonoBehaviour
{
    private Transform _transform;
    private Vector3 angle;
    private float defaultAngle, value;

    // Start is called before the first frame update
    void Start()
    {
        _transform = transform;
        angle = new Vector3(0, 0, 0);
        defaultAngle = _transform.localEulerAngles.z;
    }

    // Update is called once per frame
    void Update()
    {
        // Sways ±4 degrees around the starting angle. It advances per frame, not per second, so
        // one swing cycle takes about 63 frames.
        angle.z = Mathf.Sin(value) * 4 + defaultAngle;
        _transform.localEulerAngles = angle;
        value += 0.1f;
    }
}
