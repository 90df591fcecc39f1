/*
 * Detects quick horizontal swipes made with the first touch and reports them to an IOnSwipe
 * component on the same GameObject. Update turns the touch into world space, skips touches outside
 * the band between above and top, records the start point on Began and judges the gesture on
 * Ended.
 */
using UnityEngine;

public class SwipeHandler : MonoBehaviour
{
    private IOnSwipe listener;
    [RangeAttribute( 0.5f, 3 )]
    [SerializeField]
    private float maxDistance = 20f;
    [SerializeField,RangeAttribute( 0, 0.5f )]
    private float time = 0.15f;
    [SerializeField]
    private float top;
    [SerializeField]
    private float above;
    private Camera cam;
    private Vector3 lastPos;
    private Vector3 first;
    private float touchTime;
    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
        listener = GetComponent<IOnSwipe>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.touchCount > 0){
            Touch touch = Input.GetTouch(0);
            // Time adds up on every frame with a touch, even outside the band, and is reset only
            // when a touch begins.
            touchTime += Time.deltaTime;
            Vector3 pos = cam.ScreenToWorldPoint(touch.position);
            if(pos.y > top || pos.y < above)
                return;
            if(touch.phase == TouchPhase.Began){
                touchTime = 0;
                first = pos;
            }else if(touch.phase == TouchPhase.Ended){
                lastPos = pos;
                Vector3 distance = lastPos - first;
                // Rejects more than one world unit of vertical drift, horizontal travel under
                // maxDistance, or a gesture held longer than time. For example, with maxDistance
                // 2, a move of (2.5, 0.4) within 0.1 s counts as a right swipe.
                if(Mathf.Abs(distance.y) > 1 || Mathf.Abs(distance.x) < maxDistance || touchTime > time)
                    return;
               
                
                if(distance.x > 0){
                    OnRight();
                }
                else{
                    OnLeft();
                }
            }
        }
    }
    private void OnLeft(){
        listener.OnSwipeLeft();
    }
    private void OnRight(){
        listener.OnSwipeRight();
    }
}
