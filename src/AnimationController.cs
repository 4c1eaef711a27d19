/*
 * Drives the character head's animations: an entry sequence, an idle loop with random reactions,
 * and tool, razor, photo and accessory reactions requested by other code. Every public method does
 * nothing until the entry sequence finishes and sets didStart. Most requests stop all running
 * coroutines first, so a new request cancels a pending random reaction or a half-finished return
 * to idle. canReact records whether a tool or razor reaction was allowed to start, and the
 * matching end method reads that record to choose between the end animation and a plain fade back
 * to idle.
 */
using UnityEngine;
using System.Collections;

public class AnimationController : MonoBehaviour
{
    /// <summary>
    /// The first instance enabled becomes the shared instance; later ones leave it unchanged.
    /// </summary>
    public static AnimationController Singleton;
    public Animation headAnimation;
    
    string currentAnimation;
    public CharacterAnimationSound animationSound;

    void OnEnable ()
    {
        if (Singleton == null)
            Singleton = this;
    }

    // Use this for initialization
    void Start () {
        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        // headAnimation may be assigned after Start, so the sequence waits for it.
        while (headAnimation == null){
            yield return new WaitForEndOfFrame();
        }


        headAnimation.transform.position = transform.position;
        headAnimation.cullingType = AnimationCullingType.AlwaysAnimate;
        animationSound.PlaySoundForAnimation("Enter");
        headAnimation.Play("Enter");

        while (headAnimation.IsPlaying("Enter"))
        {
            yield return new WaitForEndOfFrame();
        }
        animationSound.PlaySoundForAnimation("StartReaction");
        headAnimation.Play("StartReaction");
        while (headAnimation.IsPlaying("StartReaction"))
        {
            yield return new WaitForEndOfFrame();
        }
        didStart = true;
        Idle();
    }
    bool didStart = false;
    public void Idle()
    {
        if (!didStart)
            return;
        Idle(0);
    }
    public void Idle(float fadeTime)
    {
        if (!didStart)
            return;
        // Already idling means the random reaction timer is left running instead of restarted.
        if (headAnimation.IsPlaying("Idle1"))
            return;

        if (fadeTime > 0 && headAnimation.isPlaying)
            headAnimation.CrossFade("Idle1",fadeTime);
        else
            headAnimation.Play("Idle1");
        // timeForIdle moves only if the last move was over half a second ago, so rapid returns to
        // idle keep the older time that canReact measures from.
        if(Time.time - timeForIdle > 0.5f){
            timeForIdle = Time.time;
        }
        didPlayReaction = false;
        StopAllCoroutines();
        // Restarting the timer after stopping coroutines leaves one pending random reaction at a
        // time.
        StartCoroutine(PlayRandomReaction());
    }

    IEnumerator PlayRandomReaction()
    {
        // Waits 4 to 8 seconds before picking a reaction.
        yield return new WaitForSeconds(Random.value*4+4);
		
		// The integer upper bound is exclusive, giving React1 to React6.
		int reaction = Random.Range(1, 7);
        
        string animationName = "React" + reaction;
        if (headAnimation.IsPlaying("Idle1"))
            PlayReaction(animationName);
    }

    public void EndHairDry()
    {
        if (!didStart)
            return;
        // If something else is playing, Idle fades to Idle1 over one second; if Idle1 already
        // plays, only a short crossfade is issued.
        if (!headAnimation.IsPlaying("Idle1"))
        {
            StopAllCoroutines();
            Idle(1.0f);

        }
        else
        {
            headAnimation.CrossFade("Idle1",0.3f);
        }
    }

    public void PlayReaction(string reactionName)
    {
        if (!didStart)
            return;
        if (!headAnimation.IsPlaying("Idle1") || !didStart)
            return;

        if(animationSound)
            animationSound.PlaySoundForAnimation(reactionName);

        StartCoroutine(PlayAnimationAndReturnToIdle(reactionName));
    }

    public void PlayReactionImmediately(string reactionName)
    {
        if (!didStart)
            return;
        StopAllCoroutines();
        animationSound.PlaySoundForAnimation(reactionName);
        StartCoroutine(PlayAnimationAndReturnToIdle(reactionName));
    }

    public void EndReactionImmediately(string reactionName)
    {
        if (!didStart)
            return;
        
		if(!canEndReact()){
			Idle(0.2f);
			return;
		}	
		
		StopAllCoroutines();
        animationSound.PlaySoundForAnimation(reactionName);
        StartCoroutine(PlayAnimationAndReturnToIdle(reactionName));
       
    }

    public void PlayLoopingReactionWithIntro(string introAnimation, string loopAnimation){
        if (!didStart)
            return;
		if (!canReact ())
			return;
        StopAllCoroutines();

        StartCoroutine(PlayLoopingReactionWithIntroRoutine(introAnimation, loopAnimation));
    }

    public void PlayLoopingAnimationImmediately(string animationName, float fadeTime){
        if (!didStart)
            return;
        StopAllCoroutines();
        if (headAnimation.isPlaying)
        {
            headAnimation.CrossFade(animationName, fadeTime);
        }

    }


    int currentToolReactionAnimation = 0;
    public void PlayRandomToolReactionAnimation(){
        if (!didStart)
            return;
		if (!canReact ())
			return;
        
		// Picks variant 1 or 2; the number is kept so the end method plays the matching End clip,
		// and razor reactions share it.
		currentToolReactionAnimation = Random.Range(1, 3);
        string introAnimation = "Tools" + currentToolReactionAnimation + "Start";
        string loopAnimation = "Tools" + currentToolReactionAnimation + "Idle";
        PlayLoopingReactionWithIntro(introAnimation, loopAnimation);
    }

    public void EndRandomToolAnimation()
    {
        if (!didStart)
            return;

		// When the start was refused, the head just fades back to idle instead of playing an End
		// clip.
		if(!canEndReact()) {
			Idle(0.1f);
			return;
		}
		
		string animationName = "Tools" + currentToolReactionAnimation + "End";

        PlayReactionImmediately(animationName);
    }

    IEnumerator PlayAnimationAndReturnToIdle(string animationName)
    {
        // Rewinding makes a replayed clip start from its beginning.
        headAnimation[animationName].time = 0f;
        if (headAnimation.isPlaying)
        {
            headAnimation.CrossFade(animationName, 0.1f);
        }
        else
        {
            headAnimation.Play(animationName);
        }

        //wait until animation is at least 90%:
        while (headAnimation.IsPlaying(animationName))
        {
            // Returning at 90% lets the 0.1 second fade to idle overlap the clip's tail instead of
            // starting after it ends.
            if (headAnimation[animationName].normalizedTime >= 0.9f)
                break;
            yield return new WaitForEndOfFrame();
        }

        Idle(0.1f);
    }

    IEnumerator PlayLoopingReactionWithIntroRoutine(string introAnimation, string loopAnimation){

        animationSound.PlaySoundForAnimation(introAnimation);

        headAnimation[introAnimation].time = 0f;
        if (headAnimation.isPlaying)
        {
            headAnimation.CrossFade(introAnimation, 0.2f);
        }
        else
        {
            headAnimation.Play(introAnimation);
        }

        //wait until animation is at least 90%:
        while (headAnimation.IsPlaying(introAnimation))
        {
            if (headAnimation[introAnimation].normalizedTime >= 0.9f)
                break;
            yield return new WaitForEndOfFrame();
        }
            
        // The loop clip starts without a fade once the intro reaches 90%; it keeps playing until
        // an end method or Idle replaces it.
        headAnimation.Play(loopAnimation);

    }


    bool didPlayReaction = false;
    float timeDown;
    float timeForIdle = 0;
    bool canReact()
    {

		// Allowed only from Idle1 and at least 0.6 seconds after timeForIdle; for example a tool
		// touch 0.3 seconds after returning to idle is refused.
		didPlayReaction = headAnimation.IsPlaying("Idle1");
		timeDown = Time.time;
        //did play idle reaction or random reaction
        if (Time.time - timeForIdle < 0.6f)
            didPlayReaction = false;

        return didPlayReaction;
    }
    bool canEndReact()
    {
        if (!didPlayReaction)
            return false;
        return true;
    }



    public void PlayRazorAnimation()
    {
        if (!didStart)
            return;
        if (!canReact())
            return;

    
        currentToolReactionAnimation = Random.Range(1, 3);
        string introAnimation = "Razor" + currentToolReactionAnimation + "Start";
        string loopAnimation = "Razor" + currentToolReactionAnimation + "Idle";
        PlayLoopingReactionWithIntro(introAnimation, loopAnimation);
    }

    public void EndRazorAnimation()
    {
        if (!didStart)
            return;
        if(! canEndReact()) {
            Idle(0.2f);
            return ;
        }

        StopAllCoroutines();
        string reactionName = "Razor" + currentToolReactionAnimation + "End";
        PlayReactionImmediately(reactionName);
    }
	public void PlayPhotoReaction()
	{
		if (!didStart)
			return;
		StopAllCoroutines();
		// Speed 0 freezes Photofaces at a random point, showing one still face; stopping
		// coroutines first keeps a random reaction from replacing it.
		headAnimation["Photofaces"].speed = 0;
		headAnimation["Photofaces"].normalizedTime = Random.value;
		headAnimation.Play("Photofaces");
	}
    
	public void PlayAccessoryReaction()
	{
		if (!didStart)
			return;
		// Chooses Accessory1 to Accessory3, and like other reactions plays only while idling.
		int reaction = Random.Range(1, 4);
		PlayReaction("Accessory"+reaction);
		        
	}
}
