/*
 * Turns a collider into a press button: a touch that lands on it scales the object up by 10%, and
 * lifting the finger over it again reports the press to a MenuSceneController.
 */
using UnityEngine;

public class ColliderButton : MonoBehaviour
{
	public MenuSceneController delegateObject;

    private bool fingerDown = false;
    private Vector3 initialScale = Vector3.one;

    void Awake()
    {
        initialScale = transform.localScale;
    }

    void OnFingerDown(FingerEvent e)
    {
        if (raycastHit(e.Position))
        {
            fingerDown = true;
            ScaleUp();
        }
    }

    void OnFingerUp(FingerEvent e)
    {
        // A press needs both the down and the up on the collider; releasing elsewhere only
        // restores the original scale.
        if (fingerDown && raycastHit(e.Position))
        {
			delegateObject.ButtonWasPressed(this);
        }
        ScaleDown();
        fingerDown = false;
    }

    private bool raycastHit(Vector3 position)
    {
        Ray ray = Camera.main.ScreenPointToRay(position);
        RaycastHit hit;

        if (collider.Raycast(ray, out hit, 100))
        {
            return true;
        }
        return false;
    }
    private void ScaleUp()
    {
		transform.localScale = initialScale * 1.1f; 
	}
    private void ScaleDown()
    {
		transform.localScale = initialScale; 
	}

}
