using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Keeps one pool of effects per EffectType and plays the firework particle systems. Init collects
/// each child of the firework transform and pre-creates three Smoke effects. GetEffect hands back
/// the first pooled effect whose IsActive is false, or else instantiates a new one and adds it to
/// the pool. Effects are always returned inactive, so the caller must call one of their Active
/// overloads.
/// </summary>
public class EffectManager : MonoBehaviour
{
    public static EffectManager Instance { get; set; }

    [SerializeField] private List<ParticleSystem> fireworks = new List<ParticleSystem>();

    [SerializeField]
    private Dictionary<EffectType, List<EffectAbstract>> effectList =
        new Dictionary<EffectType, List<EffectAbstract>>();

    [SerializeField] private GameObject[] effectPrefabs;
    [SerializeField] private Transform firework;

    private Transform _transform;

    // Start is called before the first frame update
    private void Start()
    {
        Instance = this;
        _transform = transform;
        Init();
    }

    public void FireWork()
    {
        // FireWork restarts every particle system collected from the firework transform's children
        // in Init.
        for (int i = 0; i < fireworks.Count; i++)
        {
            fireworks[i].Play();
        }
    }

    public EffectAbstract GetEffect(EffectType type)
    {
        // The dictionary indexer throws for a type that InstantiateEffect never registered; Init
        // registers only Smoke.
        List<EffectAbstract> list = effectList[type];
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].IsActive())
            {
                return list[i];
            }
        }
        return CustomInstantiate(type);
    }

    private void Init()
    {
        for (int i = 0; i < firework.childCount; i++)
        {
            fireworks.Add(firework.GetChild(i).GetComponent<ParticleSystem>());
        }
        InstantiateEffect(EffectType.Smoke, 3);

        // Forces a collection once the pool is built, at startup rather than during play.
        GC.Collect();
    }

    private void InstantiateEffect(EffectType type, int amount = 16)
    {
        List<EffectAbstract> list = new List<EffectAbstract>();
        for (int i = 0; i < amount; i++)
        {
            // The prefab is picked by the enum's numeric value, so the effectPrefabs order must
            // match the EffectType order.
            GameObject obj = Instantiate(effectPrefabs[(int)type], _transform);
            EffectAbstract effect = obj.GetComponent<EffectAbstract>();
            list.Add(effect);
            obj.active = false;
        }

        // Add throws if the same type is registered twice.
        effectList.Add(type, list);
    }

    private EffectAbstract CustomInstantiate(EffectType type)
    {
        try
        {
            // Any failure, such as an unregistered type or a prefab index out of range, makes this
            // return null instead of throwing.
            List<EffectAbstract> list = effectList[type];
            GameObject obj = Instantiate(effectPrefabs[(int)type], _transform);
            EffectAbstract effect = obj.GetComponent<EffectAbstract>();
            list.Add(effect);
            obj.active = false;
            return effect;
        }
        catch
        {
            return null;
        }
    }
}
