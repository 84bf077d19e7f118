/*
 * Writes one debug log line when the component starts.
 */
using UnityEngine;

namespace Assets.SampleScene
{
    /// <summary>
    /// 友盟统计
    /// </summary>
    public class UMeng : MonoBehaviour
    {
        private void Start()
        {
            Debug.Log("UMeng");
        }
    }
}
