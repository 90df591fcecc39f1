using UnityEngine;

/// <summary>
/// Pooled particle burst that counts as free once its particle system stops. It keeps the prefab's
/// own colours and ignores colour arguments.
/// </summary>
public class ExplodeParticleFX : EffectAbstract
{
    private ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public override bool IsActive()
    {
        // Covers instances whose Awake has not run yet because they have never been active.
        if (ps == null)
        {
            ps = GetComponent<ParticleSystem>();
        }

        return !ps.isStopped;
    }

    public override void Active(Vector3 pos)
    {
        gameObject.active = true;
        transform.position = pos;
        ps.Play();
    }

    public override void Active(Vector3 pos, Color color)
    {
    }
}
