/*
 * Follow camera singleton. SetTarget stores the offset as the camera's position at Awake minus the
 * target's current position. Each LateUpdate then SmoothDamps toward the target plus that offset.
 * Running in LateUpdate means the target's movement for the frame is already applied.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame
{
    /// <summary>
    /// 相机控制
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class PursuitZombieCamera : MonoBehaviour
    {
        /// <summary>
        /// 相机平滑效果
        /// </summary>
        public float SmoothTime = 0.3f;
        public static PursuitZombieCamera Inst;
        /// <summary>
        /// 目标对象
        /// </summary>
        public Transform Target;
        /// <summary>
        /// 偏移值
        /// </summary>
        private Vector3 _initPos;
        /// <summary>
        /// Offset components: a camera at (0,10,-8) with a target at (0,0,2) gives an offset of
        /// (0,10,-10).
        /// </summary>
        private float _posTempX;
        private float _posTempY;
        private float _posTempZ;
        /// <summary>
        /// SmoothDamp velocity, carried between frames by ref; it is only changed by SmoothDamp.
        /// </summary>
        private Vector3 _speedTemp;
        //初始化相机

        void Awake()
        {
            Inst = this;
            // The Awake position is kept, so a later SetTarget still measures from the scene's
            // camera position and not from where the camera has moved to.
            _initPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            if (Target)
            {
                SetTarget(Target);
            }
        }

        void LateUpdate()
        {
            if (Target == null)
            {
                Debug.LogError("Target");
                return;
            }
            var temp = new Vector3(Target.position.x + _posTempX, Target.position.y + _posTempY, Target.position.z + _posTempZ);
            // SmoothTime is roughly how long the camera takes to catch up; larger values lag more.
            transform.position = Vector3.SmoothDamp(transform.position, temp, ref _speedTemp, SmoothTime);
        }

        public void SetTarget(Transform target)
        {
            Target = target;
            if (Target == null)
            {
                Debug.LogError("Target");
                return;
            }
            _posTempX = _initPos.x - Target.position.x;
            _posTempY = _initPos.y - Target.position.y;
            _posTempZ = _initPos.z - Target.position.z;
        }
    }
}
