/*
 * Plays a randomly chosen, delayed sound for a named animation, using per-animation lists built
 * once in Awake from the serialized soundInfo entries. Awake registers this component on
 * AnimationController.Singleton, which must already exist by then. Each clip path joins the
 * current head name from SharedGameState with the entry's soundName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CharacterAnimationInfo {
    public string animationName = "animationName";
    public float delay;
    public string soundName;
}

public class CharacterAnimationSound : MonoBehaviour {
    
        
    public CharacterAnimationInfo[] soundInfo;
    /// <summary>
    /// Maps each animation name to its entries in inspector order; entries that share a name share
    /// one list.
    /// </summary>
    Dictionary<string, ArrayList> animationSound = new Dictionary<string, ArrayList>();
	// Use this for initialization
    void Awake() {
        AnimationController.Singleton.animationSound = this;
        foreach (CharacterAnimationInfo info in soundInfo) {
            if (!animationSound.ContainsKey(info.animationName)) {
                animationSound[info.animationName] = new ArrayList();
            }
            animationSound[info.animationName].Add(info);
        }
    }
	
    public void PlaySoundForAnimation(string animationName) {
        if (!animationSound.ContainsKey(animationName)) {
            return;
        }
        int count = animationSound[animationName].Count;
        // Avoid repeats
        if (count > 2) {
            count--;
        }

        // With three entries [A,B,C], count drops to 2, so index is 0 or 1; picking B reorders the
        // list to [A,C,B], which keeps B out of the next draw. Lists of two or fewer entries can
        // repeat.
        int index = Random.Range(0, count);
        CharacterAnimationInfo info = (CharacterAnimationInfo)animationSound[animationName][index];
        animationSound[animationName].Remove(info);
        animationSound[animationName].Add(info);
        StartCoroutine(PlayWithDelay(info.delay, info.soundName));
    }

    IEnumerator PlayWithDelay(float delay, string clipName) {
        yield return new WaitForSeconds(delay);
       
        SoundManager.Instance.PlayClip("charactersounds/" + SharedGameState.Instance.currentHead + "/" + clipName);
    }
}
