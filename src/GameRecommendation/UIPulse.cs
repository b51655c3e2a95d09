/*
 * Scales a UI element uniformly along an animation curve for a short pulse, started by Play or,
 * while enabled, by OnPulseUIElement naming this element's Name.
 */
using UnityEngine;

namespace GameRecommendation
{
    public class UIPulse : MonoBehaviour
    {
        private float time;
        public float maxTime = 1;
        public AnimationCurve CurvePulse;
        private RectTransform rectTransform;

        public string Name;

        void Start () {
            rectTransform = GetComponent<RectTransform>();
        }

        private bool isPlay = false;

        void Update()
        {
            if(!isPlay)
                return;

            rectTransform.localScale = new Vector3(CurvePulse.Evaluate(time), CurvePulse.Evaluate(time), CurvePulse.Evaluate(time));

            // Time runs four times faster than real time, so with maxTime 1 a pulse lasts about
            // 0.25 s.
            time += Time.deltaTime * 4f;

            if(time > maxTime)
            {
                isPlay = false;
                time = 0;
            }
        }

        [ContextMenu("Play")]
        public void Play()
        {
            isPlay = true;
            time = 0;
        }

        void OnEnable()
        {
            DelegatesManager.OnPulseUIElement += PulseElement;
        }

        void OnDisable()
        {
            DelegatesManager.OnPulseUIElement -= PulseElement;
        }

        void PulseElement(string name)
        {
            if (!name.Equals(Name))
                return;

            // A pulse already playing is not restarted by a repeated request.
            if (isPlay)
                return;

            Play();
        }
    }
}
