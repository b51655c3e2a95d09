using UnityEngine;

namespace StandartPhysics
{
    public class MoveParams
    {
        public IStandartPhysics physicsController;
        public IAnimationController animationController;
        public Vector3 direction;
        public float basicSpeed;
        public float Speed;
        public MoveParams(IStandartPhysics physicsController, Vector3 direction, float basicSpeed, float Speed, IAnimationController animationController)
        {
            this.physicsController = physicsController;
            this.animationController = animationController;
            this.direction = direction;
            this.basicSpeed = basicSpeed;
            this.Speed = Speed;
        }
    }
    public class MoveAnimationParams
    {
        public IAnimationController animatorController;
        public float Speed;

        public MoveAnimationParams(IAnimationController animatorController, float animationSpeed)
        {
            this.animatorController = animatorController;
            Speed = animationSpeed;
        }
    }
    /// <summary>
    /// Moves a body through its Rigidbody and turns it toward the move direction. The last facing
    /// angle is kept between calls, so the heading holds when input stops.
    /// </summary>
    public class Motion
    {
        private float _oldTurnAngle;

        /// <summary>
        /// The step per frame is direction * deltaTime * 0.4 * Speed, e.g. a unit direction with
        /// Speed 5 at deltaTime 0.02 moves 0.04 units.
        /// </summary>
        public void Move(MoveParams moveParams)
        {
            //Назначим трансформ(позиция и вращение), на основании (рассчитанного по переданному направлению и скорости вектора)
            Vector3 tempPos = moveParams.physicsController.GetTransform().position + moveParams.direction * Time.deltaTime * 0.4f * moveParams.Speed;
            //Раз мы работаем со штатным передвижением, то Translate переопределим на MovePosition(с учётом Physics2D-возможностей).
            if (moveParams.physicsController.GetRigidbody() != null)
            {
                // MovePosition lets the physics step carry the body with collisions instead of
                // teleporting the transform. Without a Rigidbody no movement is applied.
                moveParams.physicsController.GetRigidbody().MovePosition(tempPos);
            }

            //В зависимости от характеристик монстра(текущей скорости), меняем скорость анимации
            MoveAnimationStatus(new MoveAnimationParams(moveParams.animationController, moveParams.direction.magnitude * (moveParams.Speed / moveParams.basicSpeed)));

            //Поворот монстра при ходьбе
            TurnTowardsMove(moveParams.physicsController, moveParams.direction.x * -1f, moveParams.direction.z, moveParams.Speed);
        }

        /// <summary>
        /// The animation rate is the direction length times Speed/basicSpeed, e.g. a full stick at
        /// Speed 6 with basicSpeed 4 gives 1.5. A zero rate plays at 1 with the moving flag off.
        /// </summary>
        public void MoveAnimationStatus(MoveAnimationParams animParams)
        {
            if (animParams.animatorController == null)
            {
                return;
            }
            if (animParams.Speed > 0)
            {
                animParams.animatorController.Move(animParams.Speed, true);
            }
            else
            {
                animParams.animatorController.Move(1, false);
            }
        }

        private void TurnTowardsMove(IStandartPhysics physicsController, float dirX, float dirZ, float speedMul)
        {
            float tempTurnAngle = _oldTurnAngle;
            //Если стики по координатам X и Y не нулевые, создаём новый угол для плавного поворота
            if (dirX != 0 || dirZ != 0)
            {
                // Direction (1,0,0) gives Atan2(0,-1) = 180°, so 90°, facing +X, and (0,0,1) gives
                // 0°.
                tempTurnAngle = Mathf.Atan2(dirZ, dirX)*Mathf.Rad2Deg-90;
            }
            else
            {
                _oldTurnAngle = tempTurnAngle;
            }

            //Вращаем монстра вокруг своей оси, используя RigidBody component(с учётом Physics2D-возможностей).
            //Скорость умножается на deltatime и на speedMul для регулировки скорости перехода
            physicsController.GetRigidbody().MoveRotation(Quaternion.Lerp(physicsController.GetTransform().rotation, Quaternion.Euler(0, tempTurnAngle, 0), Time.deltaTime * 4 * speedMul));
            // Quaternion.Lerp clamps its factor to 1, so with deltaTime 0.02 and speed 5 each
            // frame covers 0.4 of the remaining turn.
            _oldTurnAngle = tempTurnAngle;
        }
    }
}
