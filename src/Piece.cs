/*
 * Holds a piece's grid cell and quarter-turn rotation, which Set reads from its transform, along
 * with its colour and sorting order. Check passes only when the assigned spot is in use and holds
 * the same colour.
 */
using UnityEngine;
public class Piece : MonoBehaviour
{
    private Transform _transform;

    public GridSpot spot;
    public Color mainColor;
    public int x, y, r;
    private SpriteRenderer sr;

    [SerializeField]
    private Vector3 worldPos;
    [SerializeField]
    private Vector3 worldAngle;

    [SerializeField]
    private Vector3 defaultLocalposition;
    // Use this for initialization
    void Start() {
        _transform = transform;
        defaultLocalposition = _transform.localPosition;
        // SetColor fetches the renderer itself when it runs before Start.
        sr = GetComponentInChildren<SpriteRenderer>();
    }

    public void SetBack() {
        sr.sortingOrder = 10;
    }
    public void SetFront() {
        sr.sortingOrder = 25;
    }

    public void SetColor(Color c) {
        mainColor = c;
        if(sr == null) {
            sr = GetComponentInChildren<SpriteRenderer>();
        }
        sr.color = c;
    }

    public bool Check() {
        if(spot == null) {
            return false;
        }
        return spot.isUsing && spot.mainColor.Equals(mainColor);
    }

    float offX, offY;
    public void Set(Vector3 delta) {
        // Leans the rounding toward the move direction by a quarter unit, e.g. x 1.3 moving right
        // becomes 1.55 and rounds to 2; a zero component keeps the previous offset.
        if(delta.x>0) {
            offX = 0.25f;
        } else if(delta.x<0) {
            offX = -0.25f;
        }
        if(delta.y>0) {
            offY = 0.25f;
        } else if(delta.y<0) {
            offY = -0.25f;
        }

        if(_transform==null) {
            _transform=transform;
        }

        x = Mathf.RoundToInt(_transform.position.x+offX);
        y = Mathf.RoundToInt(_transform.position.y +offY);
        // eulerAngles.z runs from 0 to 360, so 270 gives 3, and values near 360 give 4, which
        // wraps to 0.
        r = Mathf.RoundToInt(_transform.eulerAngles.z / 90f) % 4;
    }
    
    public void Set() {
        if(_transform == null) {
            _transform = transform;
        }

        x = Mathf.RoundToInt(_transform.position.x);
        y = Mathf.RoundToInt(_transform.position.y);
        r = Mathf.RoundToInt(_transform.eulerAngles.z / 90f) % 4;
    }

    public override string ToString() {
        return x + " " + y + " " + r;
    }
}
