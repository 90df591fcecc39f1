/*
 * Serializable description of one map object: type index, position, scale, rotation, extra values
 * and prefab. GetObject only instantiates the prefab and does not apply the other fields.
 */
using UnityEngine;
using System;

[Serializable]
public class ObjectData {
    public int objType;
    public float x;
    public float y;
    public float scaleX;
    public float scaleY;
    public float rotation;
    public object[] additionalDatas;
    public GameObject prefab;

    public GameObject GetObject() {
       return GameObject.Instantiate(prefab);
    }
}
