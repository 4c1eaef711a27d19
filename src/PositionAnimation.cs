/*
 * Moves its transform from where it stands at StartAnimating to a target over a duration, using
 * one of four easing curves, then removes this component. Each easing function takes elapsed time,
 * a start b, a total change c and a duration. Tween passes zero and the displacement, so its
 * result is an offset from startPosition.
 */
using UnityEngine;

public class PositionAnimation : MonoBehaviour {
    public enum AnimationType {
        Linear, CubicEaseInOut, CubicEaseOut, ElasticEaseOut
    }

    private AnimationType type;

    private float duration;
    private float time;
    private Vector3 targetPosition;
    private Vector3 startPosition;

    private bool didStart;

    private Vector3 Linear(float time, Vector3 b, Vector3 c, float duration) {
        return c * (time) / duration + (b);
    }

    private Vector3 CubicEaseInOut(float time, Vector3 b, Vector3 c, float duration) {
        // Time is measured in half-durations: with duration 2 and time 0.5, the first branch gives
        // c/2 * 0.125, one sixteenth of the way.
        if((time /= (duration / 2)) < 1) return c / 2 * time * time * time + b;
        return c / 2 * ((time -= 2) * time * time + 2) + b;
    }

    private Vector3 CubicEaseOut(float time, Vector3 b, Vector3 c, float duration) {
        return c * ((time = time / duration - 1) * time * time + 1) + b;

    }

    private Vector3 ElasticEaseOut(float time, Vector3 b, Vector3 c, float duration) {
        // Returns exactly b + c at the end; otherwise it oscillates with a period of 0.3 durations
        // and decays by 2^(-10t), overshooting before it settles.
        if((time /= duration) == 1) return b + c;
        float p = duration * .3f;
        float a = p / 4;
        return (c * Mathf.Pow(2, -10 * time) * Mathf.Sin((time * duration - a) * (2 * Mathf.PI) / p) + c + b);
    }

    public Vector3 Tween() {
        switch(type) {
            case AnimationType.Linear:
            return Linear(time, Vector3.zero, targetPosition, duration);
            case AnimationType.CubicEaseInOut:
            return CubicEaseInOut(time, Vector3.zero, targetPosition, duration);
            case AnimationType.CubicEaseOut:
            return CubicEaseOut(time, Vector3.zero, targetPosition, duration);
            case AnimationType.ElasticEaseOut:
            return ElasticEaseOut(time, Vector3.zero, targetPosition, duration);
            default:
            return targetPosition;
        }
    }

    public void StartAnimating(Vector3 targetPosition, float duration, AnimationType type) {
        this.duration = duration;
        startPosition = transform.position;
        this.targetPosition = targetPosition - transform.position;
        this.type = type;
        didStart = true;
    }

    void Update() {
        if(!didStart) {
            return;
        }

        // The offset is applied before time advances, so the first frame stays at the start; at
        // duration the position snaps to the exact target and only this component is destroyed.
        transform.position = startPosition + Tween();

        time += Time.deltaTime;
        if(time >= duration) {
            transform.position = startPosition + targetPosition;
            Destroy(this);
        }
    }

}
