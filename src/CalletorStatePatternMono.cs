/*
 * A MonoBehaviour state machine whose states are MonoBehaviours on the same object or its
 * children. On Awake it gathers every component implementing the state interface, gives each a
 * back-reference to this container and indexes it by id. If a starting component is set, it then
 * enters that state. A state change runs as a coroutine: it awaits the old state's exit, records
 * the old state in a two-deep history, awaits the new state's enter, raises OnStateChanged and
 * waits one more frame. While a change runs, Update skips the current state and further change
 * requests are dropped; a change to an id with no state is logged and dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelvoVel.Collections.Generic;
using System.Linq;

public class CalletorStatePatternMono<T> : MonoBehaviour 
    where T: struct, IConvertible
{
    public class ArenaCombatStateChangeEventArgs : EventArgs
    {
        public T PreviousState;
        public T NewState;


        public ArenaCombatStateChangeEventArgs(T nextState, T previousState)
        {
            NewState = nextState;
            PreviousState = previousState;
        }
    }


    [SerializeField]
    private Component _StartingContext;

    private const uint MAX_HISTORY_LENGTH = 2;

    private ICalletorStateMono<T> CurrentState;
    private MaxStack<ICalletorStateMono<T>> mPreviousContexts;
    private Dictionary<T, ICalletorStateMono<T>> States;
    private T mInitialState;

    public T CurrentStateId { get { return CurrentState.GetStateId(); } }
    /// <summary>
    /// Peek throws InvalidOperationException until a state change has pushed a state into the
    /// history.
    /// </summary>
    public T PreviousStateId { get { return mPreviousContexts.Peek().GetStateId(); } }

    public bool IsChaingingState { get; private set; }

    public event EventHandler<ArenaCombatStateChangeEventArgs> OnStateChanged;

    public CalletorStatePatternMono()
    {
        
    }
    

    protected virtual void Awake()
    {
        InitContexts();
    }

    void Update()
    {
        if (!IsChaingingState && CurrentState != null)
        {
            CurrentState.OnUpdateState();
        }
    }

    /// <summary>
    /// Requests made during a change are logged and discarded, not queued.
    /// </summary>
    public void ChangeState(T stateId)
    {
        //only change state if needed
        if (IsChaingingState)
        {
            Debug.Log("We are in Middle of changing state. So nullufing ChangeState(request) !");
            return;
        }
        StartCoroutine(ChangeStateIEnu(stateId));
    }

    public IEnumerator ChangeStateIEnu(T nextState)
    {
        // GetState logs and returns null for an unknown id; the current state then stays.
        if (GetState(nextState) == null)
        {
            yield break;
        }

        IsChaingingState = true;

        var previousState = CurrentState;

        if (CurrentState != null)
        {
            // Yielding the exit enumerator makes Unity run it as a nested coroutine and resume
            // here only when it finishes.
            yield return CurrentState.OnExitStateIEnu();

            //Push the previousState to the maxStack
            mPreviousContexts.Push(CurrentState);
        }

        CurrentState = GetState(nextState);

        //new state is now available but has not completed its initialisation. 
        //so it is available but cannot be run in Update(), yet...
        DebugUtils.LogMessage(MessageFilter.Game, "Changing state to = " + nextState.ToString());
        yield return CurrentState.OnEnterStateIEnu();
        if (OnStateChanged != null)
        {
            // With no state before, the previous id is the enum's default.
            OnStateChanged(this, new ArenaCombatStateChangeEventArgs(nextState, previousState != null ? previousState.GetStateId() : default(T)));
        }

        //Providing time for receiving the events in the observers (Otherwise, we would change the state too quick)
        yield return 1;

        // This line is reached a frame after the event, because a coroutine waits one frame for a
        // yielded value with no special meaning, such as 1. Only from here do Update and
        // ChangeState act again.
        IsChaingingState = false;
    }

    private void InitContexts()
    {
        mPreviousContexts = new MaxStack<ICalletorStateMono<T>>(CalletorStatePatternMono<T>.MAX_HISTORY_LENGTH);
        States = new Dictionary<T, ICalletorStateMono<T>>();

        MonoBehaviour[] monos = GetComponentsInChildren<MonoBehaviour>();
        // GetComponentsInChildren includes this object's own components and, by default, only
        // those on active objects.
        IEnumerable<ICalletorStateMono<T>> states = monos.Where(c => c is ICalletorStateMono<T>).Cast<ICalletorStateMono<T>>();

        foreach (var state in states)
        {
            //Set the state Context for changing states
            state.StateContainer = this;

            //Fill the states dictionary
            States.Add(state.GetStateId(), state);
        }

        // Without a starting component, nothing is current until ChangeState is called.
        if (_StartingContext != null)
        {
            SetFirstState();
        }
    }

    /// <summary>
    /// Set the first state if startingContext is set.
    /// </summary>
    private void SetFirstState()
    {
        // The starting component must itself implement the state interface. Its id selects the
        // registered state.
        var firstState = _StartingContext.GetComponent<ICalletorStateMono<T>>();

        if (firstState != null)
        {
            T stateId = firstState.GetStateId();

            //Set the current state
            CurrentState = GetState(stateId);

            StartCoroutine(CurrentState.OnEnterStateIEnu());

            DebugUtils.AssertMessage((CurrentState != null), "Current state id is null");
        }
    }

    private ICalletorStateMono<T> GetState(T Id)
    {
        if (States.ContainsKey(Id))
        {
            return States[Id];
        }
        Debug.Log("key " + Id.ToString() + " not found !");
        return null;
    }
}
