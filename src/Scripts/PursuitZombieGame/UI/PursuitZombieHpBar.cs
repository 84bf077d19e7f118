/*
 * Shows a world-space health bar for one second (HideTime) each time Value is set, then hides it
 * in FixedUpdate, holding its rotation at identity while it is visible.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.UI
{
    public class PursuitZombieHpBar : MonoBehaviour
    {
        public const float HideTime = 1;

        Transform _bar;
        float _barOffset;
        float _value = 1;
        float _time;

        public float Value
        {
            get
            {
                return _value;
            }
            set
            {
                _time = Time.time + HideTime;
                gameObject.SetActive(true);

                _value = value;
                if (_value < 0)
                    _value = 0;
                if (_value > 1)
                    _value = 1;

                // _bar is found in Start, so a value set before Start is stored but not drawn.
                if (_bar)
                {
                    _bar.localScale = new Vector3(_value, 1);
                    // Shifting by (1 - value) times half the sprite width keeps the left edge
                    // still: with width 2 and value 0.5, the offset is 1, and the bar is scaled to
                    // width 1 and centred at -0.5, spanning -1 to 0.
                    _bar.localPosition = new Vector3(-(1 - _value) * _barOffset, 0);
                }
            }
        }

        void Start()
        {
            _bar = transform.Find("Bar");
            var sr = _bar.GetComponent<SpriteRenderer>();
            if (sr)
            {
                var x = sr.size.x;
                _barOffset = x * 0.5f;
            }
            else
            {
                Debug.LogError(string.Empty);
            }
            // The deadline starts at now, so the bar hides on an early physics step until Value is
            // first set.
            _time = Time.time;
        }

        void FixedUpdate()
        {
            if (_time < Time.time)
            {
                gameObject.SetActive(false);
            }
            else
            {
                LookCamera();
            }
        }

        public void LookCamera()
        {
            transform.rotation = Quaternion.identity;
        }
    }
}
