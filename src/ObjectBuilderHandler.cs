/*
 * Base for components that configure an instantiated prefab from ObjectData; GetObject copies
 * data.prefab and calls Build on the copy's handler, which the prefab must have.
 */
using UnityEngine;

[System.Serializable]
public abstract class ObjectBuilderHandler : MonoBehaviour
{
    public abstract ObjectBuilderHandler Build(ObjectData data);
    
    public GameObject GetObject(ObjectData data){
        GameObject temp = GameObject.Instantiate(data.prefab);
        temp.GetComponent<ObjectBuilderHandler>().Build(data);
        return temp;
    }
}
