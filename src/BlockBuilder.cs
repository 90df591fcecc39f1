using UnityEngine;

/// <summary>
/// Builds a test-map object: places, scales and turns it as its ObjectData says.
/// </summary>
public class BlockBuilder : ObjectBuilderHandler
{
    public override ObjectBuilderHandler Build(ObjectData data)
    {
        transform.position = new Vector3(data.x, data.y);
        transform.localScale = new Vector3(data.scaleX, data.scaleY, 1);
        transform.eulerAngles = new Vector3(0, 0, data.rotation);
        return this;
    }
}
