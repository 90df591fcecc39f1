/*
 * Set slides the tutorial hand between two points and SetClick pulses it on one, each from a
 * coroutine that ends, hiding the hand, in the frame mouse button 0 goes down. Both first stop
 * every coroutine of this component, so a new call replaces the running animation.
 */
using System.Collections;
using UnityEngine;

namespace Com.LordaDex.DisenchantedPrincess
{
    /// <summary>
    /// The tutorial finger: slides between two points, or taps one, until the player touches the
    /// screen.
    /// </summary>
    public class Finger : MonoBehaviour
    {
        public static Finger Instance;

        [SerializeField] private Transform hand;

        private void Awake()
        {
            Instance = this;
        }

        public void Set(Vector3 from, Vector3 to)
        {
            StopAllCoroutines();
            StartCoroutine(DoSlide(from, to));
        }

        public void SetClick(Vector3 point)
        {
            StopAllCoroutines();
            StartCoroutine(DoClick(point));
        }

        private IEnumerator DoSlide(Vector3 from, Vector3 to)
        {
            hand.gameObject.SetActive(true);
            float timer = 0;
            // The first check runs inside StartCoroutine, so a call made in the frame of a press
            // hides the hand at once.
            while (!Input.GetMouseButtonDown(0))
            {
                // One second to slide, then a short rest at the end before starting over.
                hand.position = Vector3.Lerp(from, to, timer);
                timer += Time.deltaTime;
                if (timer > 1.4f)
                    timer = 0;
                yield return null;
            }
            hand.gameObject.SetActive(false);
        }

        private IEnumerator DoClick(Vector3 point)
        {
            hand.gameObject.SetActive(true);
            hand.position = point;
            float angle = 0;
            while (!Input.GetMouseButtonDown(0))
            {
                // The scale swings from 0.85 to 1.15; angle gains 10 degrees a frame, so one pulse
                // lasts 36 frames at any frame rate.
                float s = 1 + Mathf.Sin(angle) * 0.15f;
                hand.localScale = new Vector3(s, s, 1);
                angle += Mathf.PI / 18;
                yield return null;
            }
            hand.localScale = Vector3.one;
            hand.gameObject.SetActive(false);
        }
    }
}
