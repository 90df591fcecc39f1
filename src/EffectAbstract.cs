/*
 * Base for pooled visual effects: an effect counts as free when IsActive is false, and Active
 * places it at a position and switches it on.
 */
using UnityEngine;

public abstract class EffectAbstract : MonoBehaviour
{
    public abstract void Active(Vector3 pos, Color color);

    public virtual bool IsActive()
    {
        return gameObject.active;
    }

    /// <summary>
    /// Deactivating is what returns a default effect to the pool that EffectManager searches.
    /// </summary>
    public void Deactive()
    {
        gameObject.active = false;
    }

    public virtual void Active(Vector3 pos)
    {
        transform.position = pos;
        gameObject.active = true;
    }

    public virtual void Active(Vector3 pos, Color c, Sprite sprite)
    {
    }
}
