/*
 * Stores a list of name-to-clip pairs as an asset and looks up the clip for a sound effect name.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu]
public class SoundPrefab : ScriptableObject {
    public List<Sound> clips;
    public AudioClip GetClip(SFX name){
        AudioClip clip = null;
        for(int i = 0; i < clips.Count; ++i){
            // The loop keeps going after a match, so with duplicate names the last entry wins, and
            // an absent name returns null.
            if(name.Equals(clips[i].name))
                clip = clips[i].clip;
        }
        return clip;
    }
}
[System.Serializable]
public class Sound{
    public AudioClip clip;
    public SFX name;
}
