/*
 * Builds two sample ObjectData records, instantiates the first through its prefab's
 * ObjectBuilderHandler, and logs both as JSON with LitJson, then hides the empty TEST MAP object
 * it created. prefabs is indexed by objType, so it needs at least three entries.
 */
using UnityEngine;
using LitJson;

public class LevelDataManager : MonoBehaviour
{

    [SerializeField]
    private GameObject[] prefabs;

    // Use this for initialization
    void Start () {
        GameObject main = new GameObject("TEST MAP");


        ObjectData[] objectDatas = new ObjectData[2];
        ObjectData temp = new ObjectData();
        temp.objType = 0;
        temp.prefab = prefabs[temp.objType];

        temp.x = 1;
        temp.y = 1;
        temp.scaleX = 2;
        temp.scaleY = 3;
        temp.rotation = 45;
        temp.additionalDatas = new object[10];
        temp.additionalDatas[0] = BlockType.Green;
        temp.additionalDatas[1] = true;
        temp.additionalDatas[2] = 10f;
        temp.GetObject().GetComponent<ObjectBuilderHandler>().Build(temp);

        objectDatas[0] = temp;

        ObjectData temp2 = new ObjectData();
        temp2.objType = 2;
        temp2.prefab = prefabs[temp2.objType];
        temp2.x = -2;
        temp2.y = -3;
        temp2.scaleX = 1;
        temp2.scaleY = 0.5f;
        temp2.rotation = -10;
        temp2.additionalDatas = new object[10];
        temp2.additionalDatas[0] = BlockType.Green;
        temp2.additionalDatas[1] = false;
        temp2.additionalDatas[2] = 10f;

        objectDatas[1] = temp2;

        // Registered before ToJson, so each prefab reference is written as its name string.
        JsonMapper.RegisterExporter<GameObject>((obj, writer) => writer.Write(obj.name));
        Debug.Log(JsonMapper.ToJson(objectDatas));

        main.SetActive(false);
    }
}
