/*
 * Moves a 2D runner character by writing its transform directly. Vertical speed is recomputed each
 * frame as a start speed plus gravity times the time since that speed was set, and Update advances
 * position by it. Platform triggers act as one-way floors: the player passes through them while
 * rising and snaps onto them while falling, which sets OnFloor and raises FellToPlatform. A
 * separate side sensor records walls that block running.
 */
using System;

using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Modifiers;
using DeadlyRun.UI.Game.Items;

using JetBrains.Annotations;

using UnityEngine;

namespace Base.Physics
{
	[RequireComponent(typeof(Rigidbody2D))]
	public class PlayerPhysics: MonoBehaviour
	{
	    #region serialized fields

        /// <summary>
        /// Optional side sensor; when it is assigned, Awake subscribes to its trigger events and
        /// caches its collider for CheckRightPlatform.
        /// </summary>
        [SerializeField]
        private FullBodyCollision leftRightCollision;
        private Collider2D leftRightCollider;

	    #endregion

	    #region private fields

	    /// <summary>
	    /// Time the current vertical start speed took effect; gravity acts for Time.time minus this
	    /// value.
	    /// </summary>
	    private float verticalForceApplyTime;
	    public Vector2 Velocity;
        private Transform cachedTransform;
        private Vector2 startSpeed;
	    private Collider2D cachedCollider;
	    /// <summary>
	    /// Platform stood on; its triggers are ignored until exit.
	    /// </summary>
	    private Collider2D currentCollision;
	    /// <summary>
	    /// Platform entered while rising; OnTriggerStay2D skips it until exit, so the player is not
	    /// snapped onto it mid-jump.
	    /// </summary>
	    private Collider2D insideCollider;
	    /// <summary>
	    /// Wall found by the side sensor; while it is set, CanRun is false.
	    /// </summary>
	    private Collider2D walkIntoCollider;

        private bool onFloor;
	    private bool madeDoubleJump;
	    private bool canDoubleJump;

	    #endregion

	    #region public properties

        public bool OnFloor => onFloor;

	    public bool CanJump
	    {
	        get
	        {
	            // Box casts a 1.2 by 0.01 box down against the platform layer only. The reach
	            // grows by this frame's fall: at Velocity.y = -10 and deltaTime 0.02, it is 0.15 +
	            // 0.2 = 0.35.
	            var origin = transform.position + Vector3.down * 0.01f;
                const float defaultDistance = .15f;
	            var distance = defaultDistance - Velocity.y*Time.deltaTime * 1;
	            var maxSize = new Vector2(1.2f, 0.01f);

	            var hit = Physics2D.BoxCast(origin, maxSize, 0, Vector3.down, distance, 1 << LayerMask.NameToLayer("platform"));
	            Debug.DrawLine(origin, origin + Vector3.down * (distance + maxSize.y), Color.yellow, 1f);

	            return hit.collider != null;
	        }
	    }

	    public bool CanDoubleJump
	    {
	        get { return false; }

	        private set { canDoubleJump = value; }
	    }

        /// <summary>
        ///     Сюда мы можем пробежать
        /// </summary>
        public bool CanRun
        {
            get { return walkIntoCollider == null; }
        }

        public PlayerValues Values { get; set; }

        public event Action<PlatformLevelItem> FellToPlatform = a => { };
	    #endregion

	    #region public api

	    public void MakeJump(bool canDouble)
        {
            ApplyForce(new Vector2(0, Values.GetBase(DeadlyRun.Configs.PlayerParam.Jump)));
            CanDoubleJump = canDouble;
        }

        /// <summary>
        /// Adds the modified jump value scaled by deltaTime to the start speed, so repeated
        /// per-frame calls lengthen the jump.
        /// </summary>
        public void ContinueJump()
        {
            AddForce(new Vector2(0, Values.Get(DeadlyRun.Configs.PlayerParam.Jump)*Time.deltaTime));
        }

	    public void MakeDoubleJump()
	    {
            ApplyForce(new Vector2(0, Values.GetBase(DeadlyRun.Configs.PlayerParam.Jump)) * 0.9f);
            CanDoubleJump = false;
            madeDoubleJump = true;
	    }

	    public virtual void ApplyForce(Vector2 force)
		{
	        // A zero vertical force leaves the current arc untouched instead of cancelling it.
	        if (force.y == 0)
	        {
	            return;
	        }

			// Replaces rather than adds: a start speed of 10 with gravity -9.81 gives 5.095 after
			// half a second.
			startSpeed.y = force.y;
	        verticalForceApplyTime = Time.time;
            UpdateVelocity();
		}

        public virtual void AddForce(Vector2 force)
        {
            startSpeed.y += force.y;
        }


        public virtual void OnTriggerEnter2D(Collider2D otherCollider)
        {
            if(currentCollision == otherCollider)
            {
                return;
            }

            if (otherCollider.GetComponent<PlatformLevelItem>())
            {
                CheckPlatformCollisions(otherCollider);
            }
        }

        public virtual void OnTriggerStay2D(Collider2D otherCollider)
        {
            if (currentCollision == otherCollider)
            {
                return;
            }

            if (otherCollider.GetComponent<PlatformLevelItem>())
            {
                if (otherCollider == insideCollider)
                {
                    return;
                }

                CheckPlatformCollisions(otherCollider);
            }
        }

        public virtual void OnTriggerExit2D(Collider2D otherCollider)
        {
            if (otherCollider.GetComponent<PlatformLevelItem>())
            {
                if (insideCollider == otherCollider)
                {
                    insideCollider = null;
                }

                if (otherCollider == currentCollision)
                {
                    onFloor = false;
                    currentCollision = null;
                }
            }
        }

		public void Reset()
		{
            verticalForceApplyTime = Time.time;
			Velocity = Vector2.zero;
            startSpeed = Vector2.zero;
		}

		#endregion

		#region protected 

		protected virtual void UpdatePosition()
		{
            UpdateVelocity();

		    cachedTransform.position += new Vector3(Time.deltaTime * Velocity.x, Time.deltaTime * Velocity.y, 0);
		}

	    private void UpdateVelocity()
	    {
	        Velocity.y = startSpeed.y + Physics2D.gravity.y*(Time.time - verticalForceApplyTime);
	    }

	    protected virtual void CheckPlatformCollisions(Collider2D otherCollider)
	    {
	        // Rising through a platform is allowed: it is recorded but not landed on.
	        if (Velocity.y > 0)
	        {
	            insideCollider = otherCollider;
                
                return;
	        }

	        // The player lands only if its bottom is below the platform's top and its right edge
	        // is past the platform's left edge by more than the minimum penetration. It is then
	        // lifted so its bottom sits on the top.
	        if (Velocity.y <= 0 && cachedCollider.bounds.min.y < otherCollider.bounds.max.y)
	        {
	            if (cachedCollider.bounds.max.x - otherCollider.bounds.min.x > Physics2D.minPenetrationForPenalty)
	            {
                    cachedTransform.Translate(0, otherCollider.bounds.max.y - cachedCollider.bounds.min.y, 0);
                
                    currentCollision = otherCollider;

                    ResetVerticalVelocity();

                    onFloor = true;

                    OnFellToPlatform(otherCollider.GetComponent<PlatformLevelItem>());
	            }

	            
	        }
	    }

        private void CheckRightPlatform(Collider2D otherCollider)
        {
            // This blocks only wall items that overlap the sensor's right edge horizontally and
            // reach above its bottom. The player is pushed back by the overlap less 0.1: an
            // overlap of 0.5 moves it 0.4 to the left.
            if (leftRightCollider.bounds.max.x > otherCollider.bounds.min.x &&
                leftRightCollider.bounds.min.x < otherCollider.bounds.min.x &&
                leftRightCollider.bounds.min.y < otherCollider.bounds.max.y)
            {

                var item = otherCollider.GetComponent<PlatformLevelItem>();
                if (item && item.IsWall)
                {
                    walkIntoCollider = otherCollider;
                    
                    cachedTransform.Translate(-(leftRightCollider.bounds.max.x - otherCollider.bounds.min.x) + 0.1f, 0, 0);
                }
                
            }
        }

        private void OnFellToPlatform(PlatformLevelItem levelItem)
        {
            // Landing clears both double-jump flags before listeners run.
            CanDoubleJump = false;
            madeDoubleJump = false;

            if (FellToPlatform != null)
            {
                FellToPlatform(levelItem);
            }
        }

        private void ResetVerticalVelocity()
        {
            Velocity.y = 0;
            startSpeed = Vector2.zero;
            verticalForceApplyTime = Time.time;
        }

		#endregion

		#region common Unity events

        [UsedImplicitly]
		protected void Update()
		{
            // Position is integrated while airborne, or on the floor once a jump has set an upward
            // start speed.
            if (!onFloor || startSpeed.y > 0)
            {
                UpdatePosition();
			}

            // Keeping the timestamp current while grounded means a fall off an edge starts with
            // zero elapsed gravity time.
            if (onFloor)
            {
                verticalForceApplyTime = Time.time;
            }
		}

        [UsedImplicitly]
        private void Awake()
        {
            startSpeed = Vector2.zero;
            cachedCollider = GetComponent<Collider2D>();
            verticalForceApplyTime = Time.time;
            cachedTransform = GetComponent<Transform>();

            // Without a sensor, leftRightCollider stays null and CheckRightPlatform never runs.
            if (leftRightCollision)
            {
                leftRightCollision.OnTriggerEnter += LeftRightCollisionOnOnTriggerEnter;
                leftRightCollision.OnTriggerExit += LeftRightCollisionOnOnTriggerExit;
                leftRightCollision.OnTriggerStay += LeftRightCollisionOnOnTriggerStay;

                leftRightCollider = leftRightCollision.GetComponent<Collider2D>();
            }

            
        }

        private void LeftRightCollisionOnOnTriggerEnter(Collider2D otherCollider)
        {
            if (otherCollider.GetComponent<PlatformLevelItem>())
            {
                CheckRightPlatform(otherCollider);
            }
        }

        private void LeftRightCollisionOnOnTriggerStay(Collider2D otherCollider)
        {
            if (otherCollider.GetComponent<PlatformLevelItem>())
            {
                CheckRightPlatform(otherCollider);
            }
        }

        private void LeftRightCollisionOnOnTriggerExit(Collider2D otherCollider)
        {
            if (otherCollider == walkIntoCollider)
            {
                walkIntoCollider = null;
            }
        }

        public void MoveUpdate(float currentHorizontalSpeed)
        {
            transform.position += new Vector3(currentHorizontalSpeed*Time.deltaTime, 0, 0);
        }

	    #endregion
	}
}
