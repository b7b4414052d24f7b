using UnityEngine;

namespace GALMEZA.Game.Person
{
    /// <summary>
    /// Moves and turns the player's character: the stick's input moves it through the
    /// CharacterController at the speed of its move state, the look delta turns the body and
    /// tilts the camera, and the animator gets the move parameters.
    /// </summary>
    [RequireComponent(typeof(CharacterController))]
    public class PersonController : MonoBehaviour
    {
        public Animator _animator;
        public PersonCamera _firstPersonCamera = new PersonCamera();
        public PersonSwiming _swiming = new PersonSwiming();
        public PersonFlying flying = new PersonFlying();
        public PersonTargetManager _targetManager = new PersonTargetManager();

        [SerializeField] private CharacterController _cc;
        [SerializeField] private float _walkSpeed = 2f;
        [SerializeField] private float _runSpeed = 5f;
        [SerializeField] private float _crouchSpeed = 1f;

        /// <summary>
        /// Hands follow the held item while set.
        /// </summary>
        public bool DoHandsIk = true;

        /// <summary>
        /// The head follows the look direction while set.
        /// </summary>
        public bool DoLookIk = true;

        public CharacterController Cc
        {
            get { return _cc ? _cc : (_cc = GetComponent<CharacterController>()); }
        }

        /// <summary>
        /// Moves by the input (-1..1 each) at the state's speed: crouch is slow, run is fast, a
        /// swimmer moves at the swimming speed; dead or lying characters don't move. While flying
        /// the character goes where the camera looks.
        /// </summary>
        public void Move(float horizontal, float vertical, PersonInput.PersonMoveState state)
        {
            float speed;
            switch (state)
            {
                case PersonInput.PersonMoveState.Run:
                    speed = _runSpeed;
                    break;
                case PersonInput.PersonMoveState.Crouch:
                    speed = _crouchSpeed;
                    break;
                case PersonInput.PersonMoveState.Swim:
                    speed = _swiming.swimSpeed;
                    break;
                case PersonInput.PersonMoveState.Dead:
                case PersonInput.PersonMoveState.Lay:
                    speed = 0;
                    break;
                default:
                    speed = _walkSpeed;
                    break;
            }
            var direction = new Vector3(horizontal, 0, vertical);
            var motion = flying.Enabled && _firstPersonCamera.Camera
                ? _firstPersonCamera.Camera.transform.TransformDirection(direction) * flying.speed
                : transform.TransformDirection(direction) * speed;
            Cc.Move(motion * Time.deltaTime);
            if (_animator)
            {
                _animator.SetFloat("Horizontal", horizontal);
                _animator.SetFloat("Vertical", vertical);
                _animator.SetInteger("MoveState", (int)state);
            }
        }

        /// <summary>
        /// Turns the body by x degrees and tilts the camera by y.
        /// </summary>
        public void LookDelta(float x, float y)
        {
            transform.Rotate(0, x, 0);
            _firstPersonCamera.Tilt(-y);
        }
    }
}
