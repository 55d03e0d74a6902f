/*
 * Drives one runner: it wires the animator, skeleton, physics, hit counter, stomach and weapon
 * pocket in Awake, then enters PrepareState and attaches physics and full-body trigger handlers in
 * Start. Each frame Update checks for falling under the level floor, advances the current state,
 * routes input through the active items and applies modifiers before updating CurrentSpeed. The
 * owner's costume and parameter values reach all clients through buffered Photon RPCs. Speed comes
 * from the Speed parameter times a multiplier rebuilt from the stomach, the speed modifiers and
 * the AngelWings item. Respawning is a coroutine guarded by isRespawning and the Disabled state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Base.Physics;
using Analytics;
using DeadlyRun.Configs;
using DeadlyRun.Core;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Items.Weapons;
using DeadlyRun.Game.Players.Clothes;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.Modifiers;
using DeadlyRun.Game.Players.States;
using DeadlyRun.Tools;
using DeadlyRun.UI;
using DeadlyRun.UI.Controls;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Hitlist;
using DeadlyRun.UI.Game.Items;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Game.Players {

	public class PlayerController : Photon.MonoBehaviour, ICameraTarget {
		public event Action Drowned = () => { };
		public event Action<Vector3, Vector3> Respawning = (a, b) => { };
		public event Action<bool> OnFall = a => { };
		public event Action<PlayerController> Finished = a => { };

		public event Action<PlayerItemType> ItemUsed = a => { };
		public event Action<Tuple<PlayerItemType, PlayerItemType>> WeaponChanged = a => { };
		public event Action WeaponsSwitched = () => { };

		public event Action<Vector3, Vector3> SpeedChanged = (a, b) => { };
		public event Action<Vector3> GroundSpeedChanged = a => { };
		public event Action PlayerJumped = () => { };

		[SerializeField]
		private Skeleton skeleton;
		private readonly List<IPlayerItem> activeItems = new List<IPlayerItem>();
		private readonly List<Modifier> modifiers = new List<Modifier>();
		private float speedMultiplier = 1.0F;

		[SerializeField]
		private List<string> ActiveItemsNames = new List<string>();
		private Vector3 currentSpeed;
		private Quaternion defaultRotation;

		[SerializeField]
		private FullBodyCollision fullBodyCollision;
		/// <summary>
		/// Weapon pair read from the pocket, which Awake builds, so this must not be read before
		/// Awake has run.
		/// </summary>
		public Tuple<PlayerItemType, PlayerItemType> CurrentWeapons => weaponPocket.CurrentWeapons;
		public Skeleton Skeleton => skeleton;
		public bool HasShield => HasItem(PlayerItemType.AngelWings);
		public bool HasImmortality => HasItem(PlayerItemType.ImmortalModfier);
		public PlayerValues Values { get; } = new PlayerValues();
		public PlayerCostume Costume { get; } = new PlayerCostume();

		public DeadlyRun.UI.Controls.CommandHandler InputHandler;
		public Stomach Stomach { get; } = new Stomach();

		protected PlayerPhysics PlayerPhysics;

		public float RespawnStartTime { get; private set; }

		private Vector3 prevPos;

		[SerializeField]
		private string StateName;

		private WeaponPocket weaponPocket;

		public string Name { get; private set; }
		public PlayerAnimator Animator { get; private set; }
		public PlatformLevelItem LastPlatform { get; private set; }

		public float CurrentHorizontalSpeed
		{
			// Example: a Speed parameter of 10 with a multiplier of 0.5 gives 5 units per second.
			get { return Values.Get(PlayerParam.Speed) * SpeedMultiplier; }
		}

		public Vector3 CurrentSpeed
		{
			get { return currentSpeed; }
			set
			{
				// SpeedChanged is raised only on a real change and carries the delta too, e.g.
				// going from (5,0) to (6,-2) sends (6,-2) and (1,-2).
				if (currentSpeed != value)
				{
					var delta = value - currentSpeed;
					currentSpeed = value;

					SpeedChanged(currentSpeed, delta);
				}
			}
		}

		public float SpeedMultiplier
		{
			get { return speedMultiplier; }
			set
			{
				if (speedMultiplier == value)
					return;

				speedMultiplier = value;
				// Listeners get the new ground speed as Speed times the multiplier, with the
				// physics' current vertical velocity as y.
				GroundSpeedChanged(new Vector3(Values.Get(PlayerParam.Speed) * speedMultiplier, PlayerPhysics.Velocity.y));
			}
		}

		public PlayerState CurrentState
		{
			get { return currentState; }
			private set
			{
				currentState = value;
				StateName = value.StateType.ToString();
			}
		}

		public virtual bool IsControlledByLocalPlayer
		{
			get { return true; }
		}

		public bool IsControlledLocally => photonView.isMine;


		public bool HasMoreWeapons => weaponPocket.hasMoreItems;

		public bool CanJump
		{
			get
			{
				// Jumping is allowed only while running or already jumping, and only if physics
				// still permits a first or a double jump.
				return (CurrentState.StateType == StateType.RunState || CurrentState.StateType == StateType.JumpState)
				       && (PlayerPhysics.CanJump || PlayerPhysics.CanDoubleJump);
			}
		}

		public Transform HeadTransform => skeleton.HeadTransform;

		public bool OnFloor => PlayerPhysics.OnFloor;

		public float AvHorizontalSpeed { get; private set; }

		public Vector3 position
		{
			get
			{
				// The Unity object checks keep this usable after the object is destroyed, when it
				// returns Vector3.zero instead of throwing.
				return (this && base.transform != null && base.transform) ? base.transform.position : Vector3.zero;
			}
		}

		public bool NeedsPerfectSync
		{
			get { return GetComponent<Networking.NetworkPlayerHandler>().PreciseSyncWithNoPrediction; }
			set { GetComponent<Networking.NetworkPlayerHandler>().PreciseSyncWithNoPrediction = value; }
		}

		public int StartPlace { get; set; }

		public bool TrySetCurrentState(PlayerState value)
		{
			// With no state yet, as on the first call from Start, the change is allowed; otherwise
			// the outgoing state may refuse through EndState.
			var result = CurrentState?.EndState(this) ?? true;

			if (result)
			{
				CurrentState = value;
				CurrentState.StartState(this);
				// Entering FallState also raises OnFall, telling listeners whether an obstacle
				// caused the fall.
				if (CurrentState.StateType == StateType.FallState)
				{
					var fallState = CurrentState as FallState;
					OnFall(fallState.IsObstacleCaused);
				}
			}
			else
				Debug.LogWarning($"{gameObject.name}: Previous state: {CurrentState?.StateType}, next: {value.StateType}. Cannot change this state right now.");
			return result;
		}

		[UsedImplicitly]
		protected virtual void Awake()
		{
			Animator = GetComponentInChildren<PlayerAnimator>();
			skeleton = GetComponentInChildren<Skeleton>();
			PlayerPhysics = GetComponent<PlayerPhysics>();
			hitCounter = GetComponent<HitCounter>();
			Stomach.MultiplierChanged += StomachOnMultiplierChanged;
			weaponPocket = new WeaponPocket(Profile.Weapons);
			weaponPocket.WeaponChanged += pair => WeaponChanged(pair);
			// Raising ItemUsed ends in Use, so both UseWeapon overloads create and use the item
			// through this handler.
			ItemUsed += Use;
			// Starts the clock that UseWeapon reports for the first usage.
			lastWeaponUsageTime = Time.time;
		}

		[UsedImplicitly]
		protected virtual void Start()
		{
			name = "LocalPlayer";
			TrySetCurrentState(PlayerState.Create(StateType.PrepareState));
			// AddPhysics runs after the first state is set and subscribes to landing on platforms.
			AddPhysics();
			if (!fullBodyCollision)
			{
				// First throws if no child FullBodyCollision is on an object named
				// FullBodyTrigger, so the prefab needs one when the field is not assigned.
				fullBodyCollision =
					gameObject.GetComponentsInChildren<FullBodyCollision>()
						.First(collision => collision.gameObject.name == "FullBodyTrigger");
			}

			fullBodyCollision.OnTriggerEnter += OnFullBodyTriggerEnter2D;
			fullBodyCollision.OnTriggerStay += OnFullBodyTriggerStay2D;
		}

		public PlayerItemType AddRandomWeapon()
		{
			var rand = Profile.Inventory.CurrentlyAvailableWeapons.RandomElement();

			weaponPocket.PushWeapon(rand);
			return rand;
		}

		public void Init()
		{
			DressClothes();
			Stomach.Values = Values;
			defaultRotation = transform.rotation;
		}

		protected virtual void DressClothes()
		{
			// Only the owning client sends its costume and values; the other copies receive them
			// through the RPCs below.
			if (!photonView.isMine)
				return;

			var playerCostume = Profile.Costume;
			var clothesId = playerCostume.CostumeIds.ToArray();
			var playerValues = Profile.LocalPlayerValues;

			// Later changes to the local values are sent again; OnDestroy removes this handler.
			playerValues.ParametersChanged += ValuesOnParametersChanged;

			// Buffered RPCs are also delivered to players who join the room later.
			photonView.RPC("UpdateSkeletonView", PhotonTargets.AllBuffered,
				clothesId, playerCostume.HeadIndex, playerCostume.JawIndex, playerCostume.Color, Profile.Data.Name);
			photonView.RPC("UpdatePlayerValues", PhotonTargets.AllBuffered, playerValues.Serialize());
		}

		private void ValuesOnParametersChanged()
		{
			photonView.RPC("UpdatePlayerValues", PhotonTargets.AllBuffered, Profile.LocalPlayerValues.Serialize());
		}

		[PunRPC]
		protected void UpdateSkeletonView(int[] clothesId, int headId, int jawId, int colorId, string playerName)
		{
			Costume.Wear(clothesId);
			Costume.DressUp(skeleton);
			GameGlobalMonoBehaviour<ZombieSkin>.Instance.UpdateHead(skeleton, headId, jawId);
			GameGlobalMonoBehaviour<ZombieSkin>.Instance.UpdateSkin(skeleton, colorId);
			Name = playerName;
		}

		[PunRPC]
		protected void UpdatePlayerValues(Dictionary<int, float> values)
		{
			Values.SetFromSerialized(values);
		}

		public void SetShield(bool active)
		{
		}

		public void ResetActiveItems(bool causedByFall)
		{
			// Walks the list from the end; the inner loop steps i down whenever the list has
			// shrunk below it, e.g. after finishing an item removed entries, and the method
			// returns once none remain.
			for (var i = activeItems.Count - 1; i >= 0; --i)
			{
				while (activeItems.Count <= i)
					--i;

				if (i < 0)
					return;

				activeItems[i].ForceFinish(causedByFall);
			}
		}

		public virtual void HandleCommand(Command command)
		{
			// Items see the command from the last added to the first; each may replace it or
			// return null to swallow it, and only a surviving command is applied.
			for (var i = activeItems.Count - 1; i >= 0; --i)
			{
				command = activeItems[i].ProcessCommand(command);
			}

			command?.ApplyTo(this);
		}

		public void RespawnTo(Vector3 vector3)
		{
			// A second request during a respawn or while disabled is ignored.
			if (isRespawning || CurrentState.StateType == StateType.Disabled)
				return;

			StartCoroutine(RespawnSequence(vector3));
		}

		protected IEnumerator RespawnSequence(Vector3 vector3)
		{
			isRespawning = true;
			// Disabling and raising Drowned happen before the wait, so listeners react at once
			// while the position is only changed at the end.
			TrySetCurrentState(PlayerState.Create(StateType.Disabled));
			Drowned();
			StopAddingEffects();

			var time = Values.Get(PlayerParam.RespawnTime);
			// The wait length comes from the RespawnTime parameter, in seconds.
			yield return new WaitForSeconds(time);

			EndRespawn(vector3);
		}

		protected virtual void EndRespawn(Vector3 vector3)
		{
			var fromPosition = transform.position;
			RespawnStartTime = Time.time;
			transform.position = vector3;
			// Physics is reset and enabled again before the Respawning event and the run command.
			SetPhysicsEnabled(true);
			Respawning(fromPosition, transform.position);
			HandleCommand(new RunCommand());
			// The ImmortalModfier item is used through ItemUsed after every respawn; isRespawning
			// is cleared only after this.
			UseWeapon(PlayerItemType.ImmortalModfier);
			isRespawning = false;
		}

		public virtual void MoveUpdate()
		{
			// When running is not possible, physics gets zero horizontal speed and
			// AvHorizontalSpeed reports 0.
			if (PlayerPhysics.CanRun)
			{
				PlayerPhysics.MoveUpdate(CurrentHorizontalSpeed);
				AvHorizontalSpeed = CurrentHorizontalSpeed;
			}
			else
			{
				PlayerPhysics.MoveUpdate(0);
				AvHorizontalSpeed = 0;
			}
		}

		public void TranslateX(float speed)
		{
			transform.Translate(speed * Time.deltaTime, 0, 0);
		}

		public virtual void MakeJump(bool canDouble)
		{
			// A ground jump takes priority over a double jump; PlayerJumped is raised after either
			// branch and also when neither applies.
			if (PlayerPhysics.CanJump)
			{
				PlayerPhysics.MakeJump(canDouble);
				GetComponent<PlayerSounds>().PlayLand();
			}
			else if (PlayerPhysics.CanDoubleJump)
				PlayerPhysics.MakeDoubleJump();

			PlayerJumped();
		}

		public void ContinueJump()
		{
			PlayerPhysics.ContinueJump();
		}

		public virtual void ApplyModifier(Modifier playerModifier)
		{
			// The modifier is stored before Apply runs, and the speed is rebuilt afterwards so a
			// SpeedModifier takes effect at once.
			modifiers.Add(playerModifier);
			playerModifier.Apply(this);
			RecalculateSpeed();
		}

		public virtual void RemoveModifier(Modifier playerModifier)
		{
			// Removal and the speed rebuild happen only for a modifier that was in the list.
			if (modifiers.Remove(playerModifier))
			{
				playerModifier.Remove(this);
				RecalculateSpeed();
			}
		}

		public bool HasModifier(Modifier modifier)
		{
			return modifiers.Contains(modifier);
		}

		public void ApplyForce(Vector2 force)
		{
			PlayerPhysics.ApplyForce(force);
		}

		private void StomachOnMultiplierChanged(float f)
		{
			RecalculateSpeed();
		}

		private void RecalculateSpeed()
		{
			// Starts from 1 times the stomach multiplier, which is passed as the base to the speed
			// modifiers' total.
			var speedMultiplier = 1.0F;
			speedMultiplier *= Stomach.Multiplier;
			var speedModifiers = modifiers.OfType<SpeedModifier>();
			speedMultiplier = SpeedModifier.CalculateTotalMultiplier(speedModifiers, speedMultiplier);
			// AngelWings cancels any slowdown: 0.7 becomes 1.0, while a boost such as 1.3 is kept.
			if (speedMultiplier < 1.0F && HasItem(PlayerItemType.AngelWings))
			{
				speedMultiplier = 1.0F;
			}
			SpeedMultiplier = speedMultiplier;
			// A jump in progress gets its horizontal velocity scaled too, because a jump does not
			// pick up the new ground speed by itself.
			if (CurrentState is JumpState)
			{
				var jumpState = CurrentState as JumpState;
				jumpState.ChangeHorizontalVelocityBy(speedMultiplier);
			}
		}

		public void AddActiveItem(IPlayerItem item)
		{
			activeItems.Add(item);
		}

		public void AddActiveItemBefore(IPlayerItem item, PlayerItemType type)
		{
			// Inserting ahead of the first item of the given type makes the new item see commands
			// after that item, since HandleCommand walks backwards; with no such item it is
			// appended and sees them first.
			var itemBefore = activeItems.FirstOrDefault(playerItem => playerItem.Type == type);
			if (itemBefore != null)
			{
				var index = activeItems.IndexOf(itemBefore);
				activeItems.Insert(index, item);
				return;
			}

			activeItems.Add(item);
		}

		public void RemoveActiveItem(IPlayerItem item)
		{
			activeItems.Remove(item);
		}

		public void SetPhysicsEnabled(bool isEnabled)
		{
			// Physics is reset whether it is being enabled or disabled.
			PlayerPhysics.Reset();
			PlayerPhysics.enabled = isEnabled;
		}

		public void Use(PlayerItemType item)
		{
			if (item == PlayerItemType.None)
				return;

			// The factory may return null for a type it cannot build, in which case nothing
			// happens.
			var playerItem = PlayerItemFactory.CreateItem(item, IsControlledLocally);

			if (playerItem == null)
				return;

			playerItem.Use(this);
		}

		[UsedImplicitly]
		protected virtual void Update()
		{
			// Falling under the level floor starts a respawn at the nearest RespawnPortal, unless
			// one is already running or the player is disabled.
			if (GameSceneController.Instance.IsUnderTheLevelFloor(this)
			    && !isRespawning && CurrentState.StateType != StateType.Disabled)
			{
				var respawnPortalComponents = FindObjectsOfType<RespawnPortal>();
				var resultComponent = respawnPortalComponents.FirstOrDefault();
				// Compares squared distances, which keeps the nearest portal without square roots.
				foreach (var component in respawnPortalComponents)
				{
					if ((component.transform.position - transform.position).sqrMagnitude <
					    (resultComponent.transform.position - transform.position).sqrMagnitude)
					{
						resultComponent = component;
					}
				}
				// With no portals, FirstOrDefault gives null and the loop does not run, so the
				// match is failed.
				if (resultComponent == null)
				{
					Debug.LogError("No spawn portals on level.");
					GameSceneController.Instance.FailMatch();
					return;
				}
				StartCoroutine(RespawnSequence(resultComponent.transform.position));
			}
			// Mirrors the active item types into the serialized list, which makes them visible in
			// the inspector.
			ActiveItemsNames = activeItems.Select(item => item.Type.ToString()).ToList();

			// Order per frame: the state updates, then input, then modifiers, then the speed
			// estimate.
			CurrentState.Update(this);
			var command = InputHandler?.HandleInput();
			if (command != null)
			{
				HandleCommand(command);
			}

			for (var i = 0; i < modifiers.Count; i++)
				modifiers[i].ApplyUpdate(this);

			if (PlayerPhysics.CanRun && (CurrentState.StateType == StateType.RunState || CurrentState.StateType == StateType.JumpState))
			{
				// Running or jumping uses the state's horizontal speed; when running is not
				// possible horizontal speed is zero; any other state measures the real
				// displacement over the frame time.
				CurrentSpeed = new Vector3(CurrentState.HorizontalSpeed, PlayerPhysics.Velocity.y);
			}
			else if (!PlayerPhysics.CanRun)
			{
				CurrentSpeed = new Vector3(0, PlayerPhysics.Velocity.y);
			}
			else
			{
				CurrentSpeed = (transform.position - prevPos) / Time.deltaTime;
			}

			// Stored each frame so the displacement branch has the previous position.
			prevPos = transform.position;
		}

		protected virtual void OnFellToPlatform(PlatformLevelItem platform)
		{
			// Landing ends a jump or a dance by switching back to running.
			if (CurrentState?.StateType == StateType.JumpState || CurrentState?.StateType == StateType.DanceState)
				HandleCommand(new RunCommand());

			// Only respawn platforms are remembered as LastPlatform.
			if (platform.RespawnPlatform)
				LastPlatform = platform;

			GetComponent<PlayerSounds>().PlayLand();
		}

		public virtual Bounds GetBounds()
		{
			return GetComponent<Collider2D>().bounds;
		}

		private void AddPhysics()
		{
			// Reuses the component that Awake found when there is one and hands it this
			// controller's values.
			PlayerPhysics = GetComponent<PlayerPhysics>() ?? gameObject.AddComponent<PlayerPhysics>();

			PlayerPhysics.FellToPlatform += OnFellToPlatform;
			PlayerPhysics.Values = Values;
		}

		private void OnFullBodyTriggerEnter2D(Collider2D otherCollider)
		{
			var item = otherCollider.GetComponent<LevelItem>();
			item?.Interact(this);
			var weapon = otherCollider.GetComponent<Weapon>();
			// Weapon may be null here; HitBy uses null-conditional calls for that case.
			this.HitBy(weapon);
		}

		private void OnFullBodyTriggerStay2D(Collider2D otherCollider)
		{
			var weapon = otherCollider.GetComponent<Weapon>();
			this.HitByContinuous(weapon);
		}

		private void HitByContinuous(Weapon weapon)
		{
			weapon?.OnContinuousInteractWithPlayer(this);
		}

		public void HitBy(Weapon weapon)
		{
			// A shield skips the damage callback, but the weapon is still told about the contact.
			if (!HasShield)
			{
				weapon?.OnHittedWith(this);
			}
			weapon?.OnInteractWithPlayer(this);
		}

		public void Finish(int place)
		{
			// The finish command goes through the active items like any other command before
			// Finished is raised.
			HandleCommand(new FinishCommand(place));
			Finished(this);
		}

		public void ResetRotationAndScale()
		{
			transform.rotation = defaultRotation;
			transform.localScale = new UnityEngine.Vector3(1, 1, 1);
		}

		public void Consume(Nutrition nutrition)
		{
			Stomach.Add(nutrition, IsControlledByLocalPlayer);
		}

		public void UseWeapon(PlayerItemType itemType)
		{
			ItemUsed(itemType);
		}

		public void UseWeapon()
		{
			// Takes the current weapon out of the pocket before it is used.
			var itemType = weaponPocket.GetAndDiscardWeapon(IsControlledByLocalPlayer);
			ItemUsed(itemType);
			if (IsControlledByLocalPlayer)
				An.UseWeapon(Time.time - lastWeaponUsageTime - Values.Get(PlayerParam.WeaponCooldownTime), weaponPocket.CurrentSlot - 1, itemType);
			lastWeaponUsageTime = Time.time;
		}

		public void UpdateCurrentWeapon()
		{
			weaponPocket.UpdateCurrentWeapon();
		}

		public void EmptyStomach()
		{
			Stomach.EatAll(IsControlledByLocalPlayer);
		}

		public bool HasItem(PlayerItemType type)
		{
			return activeItems.Any(item => item.Type == type);
		}

		public void RemoveActiveItem(PlayerItemType type)
		{
			activeItems.RemoveAll(item => item.Type == type);
		}

		private HitCounter hitCounter;

		public void PrepareForHit(IDamagingWeapon weapon)
		{
			// The hit counter follows this weapon so that later hits can be attributed.
			hitCounter.Subscribe(weapon);
		}

		public void OnItemUse(PlayerItemType item)
		{
			hitCounter.OnItemUse(photonView.viewID, item);
		}

		public void WarnPlayer(ITargetedWeapon weapon)
		{
			hitCounter.Subscribe(weapon);
			// Every copy subscribes, but only the local player gets the on-screen warning.
			if (IsControlledByLocalPlayer)
				GameSceneController.Instance.WarnPlayer(transform, weapon);
		}

		private Coroutine addingEffectsCoroutine;

		public void AddVisualEffect(GameObject prefab) {
			// GetRandomBoneTransforms is lazy, so the bones are only picked when the coroutine
			// enumerates them.
			var bones = skeleton.GetRandomBoneTransforms(5);
			// Any effect sequence still spawning is stopped first, so two sequences never run at
			// once.
			StopAddingEffects();
			addingEffectsCoroutine = StartCoroutine(CreateEffectsCoroutine(prefab, bones));
		}

		private void StopAddingEffects() {
			if (addingEffectsCoroutine != null) {
				StopCoroutine(addingEffectsCoroutine);
				addingEffectsCoroutine = null;
			}
		}

		private IEnumerator CreateEffectsCoroutine(GameObject prefab, IEnumerable<Transform> bones) {
			foreach (var bone in bones) {
				// One effect per bone, placed at the bone's origin, with 0.1 seconds between them;
				// the instances are not destroyed here.
				var go = Instantiate(prefab);
				go.transform.SetParent(bone);
				go.transform.localPosition = Vector3.zero;
				yield return new WaitForSeconds(0.1f);	
			}
		}

		public IPlayerItem GetActiveItem(PlayerItemType type)
		{
			return activeItems.Find(item => item.Type == type);
		}

		public void SwitchWeapons()
		{
			// The pocket reports whether a switch happened; the event is raised only then.
			if (weaponPocket.SwitchWeapons())
				WeaponsSwitched();
		}

		private float lastWeaponUsageTime;
		private bool isRespawning;
		private PlayerState currentState;

		public void OnDestroy()
		{
			// Undoes the subscription made in DressClothes, which only an owning copy made.
			Profile.LocalPlayerValues.ParametersChanged -= ValuesOnParametersChanged;
		}
	}
}
