/*
 * Extends the instance row with a creature's health, position, euler rotation and uniform scale.
 * The constructor captures these from a SmartAI and stores the vectors as text with three
 * decimals. SetSnapshot writes them back onto the InstanceSave and the transform.
 */
namespace GALMEZA.Game.AI
{
    using GALMEZA.Patterns;

    using UnityEngine;

    public class SmartAISaveData : InstanceSaveData
    {
        public Vector3 _positionCached;
        public Vector3 _rotationCached;

        public SmartAISaveData()
        {
            
        }

        public SmartAISaveData(SmartAI ai) : base(ai.InstanceSave)
        {
            CurrentHealth = ai.Health.CurrentValue;
            Position = ai.transform.position.ToString("F3");
            Rotation = ai.transform.rotation.eulerAngles.ToString("F3");
            Scale = ai.transform.localScale.x;
            HandlerId = ai.InstanceSave.HandlerId;
            
        }

        public void SetSnapshot(SmartAI ai)
        {
            SetSnapshot(ai.InstanceSave);
            ai.Health.CurrentValue = CurrentHealth;
            ai.transform.position = globalPosition;
            ai.transform.rotation = Quaternion.Euler(eulerRotation);
            // A stored scale of zero or less leaves the current scale unchanged. The x component
            // stands for all three axes.
            if (Scale > 0)
            {
                ai.transform.localScale = Vector3.one * Scale;
            }
        }

        public float CurrentHealth { get; set; }

        public string Position { get; set; }

        public Vector3 globalPosition
        {
            get
            {
                // A zero vector marks the cache as empty, so a position stored as the origin is
                // parsed again on every read.
                if (_positionCached == Vector3.zero)
                {
                    _positionCached = Base.ToVector(Position, default(Vector3));
                }

                return _positionCached;
            }
        }

        public string Rotation { get; set; }

        public Vector3 eulerRotation
        {
            get
            {
                if (_rotationCached == Vector3.zero)
                {
                    _rotationCached = Base.ToVector(Rotation, default(Vector3));
                }

                return _rotationCached;
            }
        }

        public float Scale { get; set; }
    }
}
