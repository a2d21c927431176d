/*
 * Runs a player's movement state machine. One PlayerState per PlayerStateType sits in an array
 * indexed by the enum's byte value. These instances are static and shared by every StateComponent,
 * so per-player values such as fall counters, slide time, and jump and ledge data live here
 * instead. Physics callbacks and ProcessState ask the current state for the next one and assign it
 * through CurrentState. That setter exits the old state, resets StateTime, enters the new state
 * and notifies the player model and carry handler.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

public class StateComponent
{
  public EntityPlayer Player { get; private set; }

  // all states have an instance, stored here
  private readonly PlayerState[] playerStates = new PlayerState[Enum.GetValues(typeof(PlayerStateType)).Length];

  // we store our current state here
  protected PlayerState currentState;
  public PlayerState CurrentState { 
    get { return currentState; }
		protected set
		{
      // A null result from a state handler keeps the current state. Returning the current state
      // itself still runs Exit and Enter again and resets StateTime.
      if(value != null) 
      {
        currentState?.Exit(Player);
        currentState = value;
        StateTime = 0;
        currentState.Enter(Player);
        Player.PlayerModel.OnPlayerChangeState(currentState);
        Player.CarryHandler.OnPlayerChangeState(currentState);
      }
    }
  }

  public PlayerStateType CurrentStateType {
    get =>
		CurrentState.Type;
    // Goes through the CurrentState setter, so it runs the full exit and enter sequence.
    set { CurrentState = this[value]; }
  }

  /// <summary>
  /// Reads or writes the array slot for the given type; BuildStates fills the slots it lists.
  /// </summary>
  public PlayerState this[PlayerStateType indexer] { get => playerStates[(byte)indexer]; set => playerStates[(byte)indexer] = value; }

  public PlayerStateIdle IdleState { get => (PlayerStateIdle)this[PlayerStateType.Idle]; }
  public PlayerStateStep StepState { get => (PlayerStateStep)this[PlayerStateType.Step]; }
  public PlayerStateRun RunState { get => (PlayerStateRun)this[PlayerStateType.Run]; }
  public PlayerStateWalk WalkState { get => (PlayerStateWalk)this[PlayerStateType.Walk]; }
  public PlayerStateJump JumpState { get => (PlayerStateJump)this[PlayerStateType.Jump]; }
  public PlayerStateFall FallState { get => (PlayerStateFall)this[PlayerStateType.Fall]; }
  public PlayerStateLand LandState { get => (PlayerStateLand)this[PlayerStateType.Land]; }
  public PlayerStateLandHard LandHardState { get => (PlayerStateLandHard)this[PlayerStateType.LandHard]; }
  public PlayerStateDrop DropState { get => (PlayerStateDrop)this[PlayerStateType.Drop]; }
  public PlayerStateCrouchIn CrouchInState { get => (PlayerStateCrouchIn)this[PlayerStateType.CrouchIn]; }
  public PlayerStateCrouch CrouchState { get => (PlayerStateCrouch)this[PlayerStateType.Crouch]; }
  public PlayerStateCrouchOut CrouchOutState { get => (PlayerStateCrouchOut)this[PlayerStateType.CrouchOut]; }
  public PlayerStateLedgeGrab LedgeGrabState { get => (PlayerStateLedgeGrab)this[PlayerStateType.LedgeGrab]; }
  public PlayerStateSlide SlideState { get => (PlayerStateSlide)this[PlayerStateType.Slide]; }
  public PlayerStateFly FlyState { get => (PlayerStateFly)this[PlayerStateType.Fly]; }

  // store these in memory globally fir state transfer.
  public int fallCounter = 0;
  public float fallTimer = 0;
  public float lastSlideTime = 0;

  public PlayerStateJump.Data JumpData;
  public PlayerStateLedgeGrab.Data LedgeGrab;

  // main update loop for the state machine
  protected List<Action> FixedActions = new List<Action>();
  public void AddFixedAction(Action action)
  {
    FixedActions.Add(action);
  }

  // called by the physics component
  public void FixedJumpDown()
  {
    CurrentState = currentState.JumpDown(Player);
  }

  // called by the physics component
  public void FixedJumpUp()
  {
    CurrentState = currentState.JumpUp(Player);
  }

  // called by the physics component
  public void FixedGroundEnter()
  {
    CurrentState = currentState.GroundEnter(Player);
  }

  // called by the physics component
  public void FixedGroundExit()
  {
    CurrentState = currentState.GroundExit(Player);
  }

  // called by the physics component
  public void FixedWaterEnter()
  {
    CurrentState = currentState.WaterEnter(Player);
  }

  // called by the physics component
  public void FixedWaterExit()
  {
    CurrentState = currentState.WaterExit(Player);
  }

  public void ProcessState()
  {
    // Queued actions run once at the start of the next ProcessState and are then discarded.
    FixedActions.ForEach(action => action());
    FixedActions.Clear();

    var transition = currentState.HandleInput(Player, Player.InputComponent.Controller);
    // StateTime counts calls spent in the current state. It rises before the transition is
    // applied, and a non-null transition sets it back to 0.
    StateTime++;
    CurrentState = transition;
  }

  public void BuildStates()
  {
    this[PlayerStateType.Idle] = BasicIdle;
    this[PlayerStateType.Step] = BasicStep;
    this[PlayerStateType.Run] = BasicRun;
    this[PlayerStateType.Walk] = BasicWalk;
    this[PlayerStateType.Jump] = BasicJump;
    this[PlayerStateType.Fall] = BasicFall;
    this[PlayerStateType.Land] = BasicLand;
    this[PlayerStateType.LandHard] = BasicLandHard;
    this[PlayerStateType.Drop] = BasicDrop;
    this[PlayerStateType.CrouchIn] = BasicCrouchIn;
    this[PlayerStateType.Crouch] = BasicCrouch;
    this[PlayerStateType.CrouchOut] = BasicCrouchOut;
    this[PlayerStateType.LedgeGrab] = BasicGrab;
    this[PlayerStateType.Slide] = BasicSlide;
    this[PlayerStateType.Fly] = BasicFly;
  }

  public void ToggleFlying()
  {
    // From Fly the player falls; from any other state the player flies.
    CurrentState = currentState == this.FlyState ? this.FallState : (PlayerState)this.FlyState;
  }

  public StateComponent(EntityPlayer player)
  {
    Player = player;
    BuildStates();
    // Assigned to the field rather than the property, so the fall state's Enter is not run and no
    // change is reported for the starting state.
    currentState = FallState;
  }

	public int StateTime { get; private set; } = 0;

  // a series of static transitions for states with no special data, nor consumable resources whatsoever.
  public static PlayerState BasicIdle = new PlayerStateIdle();
  public static PlayerState BasicStep = new PlayerStateStep();
  public static PlayerState BasicRun = new PlayerStateRun();
  public static PlayerState BasicWalk = new PlayerStateWalk();
  public static PlayerState BasicJump = new PlayerStateJump();
  public static PlayerState BasicFall = new PlayerStateFall();
  public static PlayerState BasicLand = new PlayerStateLand();
  public static PlayerState BasicLandHard = new PlayerStateLandHard();
  public static PlayerState BasicDrop = new PlayerStateDrop();
  public static PlayerState BasicCrouchIn = new PlayerStateCrouchIn();
  public static PlayerState BasicCrouch = new PlayerStateCrouch();
  public static PlayerState BasicCrouchOut = new PlayerStateCrouchOut();
  public static PlayerState BasicGrab = new PlayerStateLedgeGrab();
  public static PlayerState BasicSlide = new PlayerStateSlide();
  public static PlayerState BasicFly = new PlayerStateFly();
}
