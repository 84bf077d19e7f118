/*
 * Destroys its GameObject Time seconds after the component starts.
 */
using UnityEngine;

namespace Assets.Scripts.Common
{
    public class ExistTime : MonoBehaviour
    {
        public float Time = 10f;

        void Start()
        {
            Destroy(gameObject, Time);
        }
    }
}
