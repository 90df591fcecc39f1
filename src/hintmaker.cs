/*
 * Authoring helper: V spawns a copy of the first child and then mouse press and drag place its two
 * endpoint children in the layout that Hint.SetUp reads. C stops editing.
 */
using UnityEngine;

public class hintmaker : MonoBehaviour
{
    private int currentLevel = 0;
    private GameObject prefab;
    private GameObject current;
    private GameObject currentA;
    private GameObject currentB;
    private bool start;

    private void Start()
    {
        prefab = transform.GetChild(0).gameObject;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            current = Instantiate(prefab, transform);
            current.active = true;
            currentA = current.transform.GetChild(0).gameObject;
            currentB = current.transform.GetChild(1).gameObject;
            start = true;

            // The name comes from currentLevel, which nothing here changes.
            current.name = currentLevel.ToString();
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            start = false;
        }

        if (start)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The press places endpoint A, and each later held frame moves endpoint B.
                currentA.transform.position = GetMousePosition();
            }
            else if (Input.GetMouseButton(0))
            {
                currentB.transform.position = GetMousePosition();
            }
        }
    }

    public static Vector2 GetMousePosition()
    {
        // The result is cast to Vector2, so when it is assigned to a position the z value becomes
        // 0.
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
