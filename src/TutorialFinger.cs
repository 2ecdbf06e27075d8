/*
 * Shows tutorial hand prompts. For each step, a Tap or Flick object is activated at a fixed local
 * position and angle, and the matching Stop method hides it again. Two blinking markers can
 * highlight the first runway's goal box and a spot in front of the camera. Start hides both hands
 * and sets their gesture animations to loop.
 */
using UnityEngine;

public class TutorialFinger : MonoBehaviour {
    public GameObject Tap;
    public GameObject Flick;

    public GameObject GoalTarget;
    public GameObject Target;

    public readonly Vector3 selectMapPosition = new Vector3(-0.95f, -2.25f, 10);

    public readonly Vector3 rotateRightPosition = new Vector3(-3.5f, -8.3f, 22.6f);
    public readonly Vector3 rotateRightRotation = new Vector3(0f, 0f, 180f);

    public readonly Vector3 rotateUpPosition = new Vector3(0, -3f, 22f);
    public readonly Vector3 rotateUpRotation = new Vector3(0, 0, 90f);

    public readonly Vector3 slideUpPosition = new Vector3(0f, 0f, 4f);
    public readonly Vector3 slideDownPosition = new Vector3(0f, 0f, 4f);

    public readonly Vector3 speedUpPosition = new Vector3(0f, -4f, 10f);
    public readonly Vector3 feverPosition = new Vector3(0f, -7f, 100f);
    public readonly Vector3 speedUpRotation = new Vector3(333f, 180f, 0f);

    public readonly Vector3 goalTargetPosition = new Vector3(0f, 0.01f, 0f);
    public readonly Vector3 goalTargetRotation = new Vector3(0f, 90f, 0f);
    public readonly Vector3 goalTargetScale = new Vector3(0.6f, 0.58f, 0f);

    public readonly Vector3 targetPosition = new Vector3(0f, -1.4f, 31.5f);
    public readonly Vector3 targetRotation = new Vector3(0f, 0f, 270f);
    public readonly Vector3 targetScale = new Vector3(0.4f, 0.345f, 0f);

    void Start () {
        Tap.SetActive(false);
        // Looping keeps the gesture repeating for as long as the step is shown.
        Tap.animation["tap"].wrapMode = WrapMode.Loop;
        Flick.SetActive(false);
        Flick.animation["flick"].wrapMode = WrapMode.Loop;
    }

    public void SelectMap() {
        // Tap and Flick are single shared objects, so starting any step moves a hand that another
        // step may still be showing.
        Tap.SetActive(true);
        Tap.transform.localPosition = selectMapPosition;
    }

    public void StopSelectMap() {
        Tap.SetActive(false);
    }

    public void RotateRight() {
        Flick.SetActive(true);
        Flick.transform.localPosition = rotateRightPosition;
        Flick.transform.localEulerAngles = rotateRightRotation;
    }

    public void StopRotateRight() {
        Flick.SetActive(false);
    }

    public void RotateUp() {
        Flick.SetActive(true);
        Flick.transform.localPosition = rotateUpPosition;
        Flick.transform.localEulerAngles = rotateUpRotation;
    }

    public void StopRotateUp() {
        Flick.SetActive(false);
    }

    public void RotateDown() {
    }

    public void StopRotateDown() {
    }

    public void SpeedUp() {
        Tap.SetActive(true);
        Tap.transform.localPosition = speedUpPosition;
        Tap.transform.localEulerAngles = speedUpRotation;
    }

    public void StopSpeedUp() {
        Tap.SetActive(false);
        // Ending speed-up also hides both blink markers shown by BlinkGoalTarget and BlinkTarget.
        GoalTarget.SetActive(false);
        Target.SetActive(false);
    }

    public void FeverUp() {
        Tap.SetActive(true);
        Tap.transform.localPosition = feverPosition;
        // Fever reuses the speed-up angle at a position much farther along z.
        Tap.transform.localEulerAngles = speedUpRotation;

    }

    public void StopFeverUp() {
        Tap.SetActive(false);
        GoalTarget.SetActive(false);
        Target.SetActive(false);

    }

    public void SlideUp() {
    }

    public void StopSlideUp() {
    }

    public void SlideDown() {
    }

    public void StopSlideDown() {
    }

    public void BlinkGoalTarget() {
        // Parenting to the first goal box's child lets the marker be placed in that object's local
        // space. That child must exist under that path.
        GoalTarget.transform.parent = GameObject.Find("runway1").transform.Find("GoalTargetBox1/Object00(Clone)").transform;
        GoalTarget.transform.localPosition = goalTargetPosition;
        GoalTarget.transform.localEulerAngles = goalTargetRotation;
        GoalTarget.transform.localScale = goalTargetScale;

        // Unparenting keeps the world pose just computed, but the marker no longer follows the
        // goal box.
        GoalTarget.transform.parent = null;

        GoalTarget.SetActive(true);
        GoalTarget.animation.Play("Blink");
    }

    public void BlinkTarget() {
        // Target stays parented to the main camera's child named Camera, so it moves with the
        // view.
        Target.transform.parent = Camera.main.transform.Find("Camera").transform;
        Target.transform.localPosition = targetPosition; 
        Target.transform.localEulerAngles = targetRotation;
        Target.transform.localScale = targetScale;

        Target.SetActive(true);
        Target.animation.Play("Blink");
    }


}
