/*
 * Smoke particle effect. Active moves it to a position and plays it, and IsActive reports it as
 * busy until the particle system stops.
 */
using UnityEngine;

public class SmokeFx : EffectAbstract
{
    private ParticleSystem ps;

    private void Awake() {
        ps = GetComponent<ParticleSystem>();
    }

    public override bool IsActive() {
        // The ParticleSystem is fetched here as well, in case IsActive runs before Awake.
        if(ps == null) {
            ps = GetComponent<ParticleSystem>();
        }
        return !ps.isStopped;
    }

    public override void Active(Vector3 pos) {
        gameObject.active = true;
        transform.position = pos;
        ps.Play();
    }

    public override void Active(Vector3 pos, Color color) {
        Active(pos);
        ps.startColor = color;
    }
}
