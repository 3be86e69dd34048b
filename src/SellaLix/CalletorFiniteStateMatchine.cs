/*
 * A state machine keyed by enum values. The constructor indexes the given states by the id each
 * one reports and selects the initial state. Update forwards to the current state. ChangeState
 * calls exit on the old state and enter on the new one. The starting state is selected without an
 * enter call.
 */
using System;
using System.Collections.Generic;

namespace SellaLix
{
    public class CalletorFiniteStateMatchine<T> where T: struct, IConvertible, IComparable
    {
        private ICalletorState<T> CurrentState; 
        private Dictionary<T, ICalletorState<T>> States;
        private T mInitialState;

        public T CurrentStateId { get; private set; }
        public T PreviousStateId { get; private set; }

        private CalletorFiniteStateMatchine()
        {
            
        }

        public CalletorFiniteStateMatchine(T initialState, List<ICalletorState<T>> listOfStates)
        {
            mInitialState = initialState;

            //Validate that type T is an enum
            if(!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an Enumeration");
            }

            States = new Dictionary<T, ICalletorState<T>>();

            //Fill the state dictionary from the itemes passed from the argument(listOfStates)
            foreach(var state in listOfStates)
            {
                T stateId = state.GetStateId();
                // Add throws ArgumentException if two states report the same id.
                States.Add(stateId, state);
            }

            //Set the first state
            CurrentState = GetState(initialState);
            CurrentStateId = initialState;
        }

        public void Update()
        {
            CurrentState.UpdateState();
        }

        public ICalletorState<T> GetState(T Id)
        {
            // Indexing throws KeyNotFoundException for an id with no registered state.
            return States[Id];
        }

        public void ChangeState(T nextState)
        {
            PreviousStateId = CurrentState.GetStateId();
            CurrentState.OnExitState();
            CurrentState = GetState(nextState);

            CurrentState = States[nextState];
            CurrentStateId = nextState;

            CurrentState.OnEnterState();
        }
    }

}
