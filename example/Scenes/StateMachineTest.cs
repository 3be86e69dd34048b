/*
 * StateMachineTest: a test scene for CalletorStatePatternMono, which no scene of the code holds. The
 * machine is generic, so the scene holds a concrete one over two states, Idle (its starting state)
 * and Play, each a child object whose state logs its enter and exit (each taking a frame) and counts
 * its updates; the machine logs each change it reports. Beside it, SellaLixExample: the SellaLix
 * machine (CalletorFiniteStateMatchine) over two plain states of the same ids, and one pooled item
 * (ObjectPoolContainer), both generic and used by nothing in the code, with the methods a `call` step
 * invokes to change and update the machine and to consume and release the item, each logged.
 */
using System.Collections;
using System.Collections.Generic;
using SellaLix;
using TelvoVel.Patterns;
using UnityEngine;

namespace ExampleHost.Scenes
{
    public enum ExampleStateId
    {
        Idle,
        Play
    }

    public class ExampleStateMachine : CalletorStatePatternMono<ExampleStateId>
    {
        protected override void Awake()
        {
            base.Awake();
            OnStateChanged += (s, e) => Debug.Log("state changed from " + e.PreviousState + " to " + e.NewState);
        }
    }

    public class ExampleState : MonoBehaviour, ICalletorStateMono<ExampleStateId>
    {
        public ExampleStateId _Id;
        public int Updates;

        public CalletorStatePatternMono<ExampleStateId> StateContainer { get; set; }

        public ExampleStateId GetStateId()
        {
            return _Id;
        }

        public void OnUpdateState()
        {
            Updates++;
        }

        public IEnumerator OnEnterStateIEnu()
        {
            Debug.Log("enter " + _Id);
            yield return null;
        }

        public IEnumerator OnExitStateIEnu()
        {
            Debug.Log("exit " + _Id);
            yield return null;
        }
    }

    public class SellaLixExample : MonoBehaviour
    {
        public class LoggedState : ICalletorState<ExampleStateId>
        {
            readonly ExampleStateId mId;

            public LoggedState(ExampleStateId id)
            {
                mId = id;
            }

            public void OnEnterState()
            {
                Debug.Log("fsm enter " + mId);
            }

            public void UpdateState()
            {
                Debug.Log("fsm update " + mId);
            }

            public void OnExitState()
            {
                Debug.Log("fsm exit " + mId);
            }

            public ExampleStateId GetStateId()
            {
                return mId;
            }
        }

        [SerializeField]
        private GameObject _Item = null;
        private ObjectPoolContainer<GameObject> mPooled;

        public CalletorFiniteStateMatchine<ExampleStateId> Machine { get; private set; }

        void Awake()
        {
            Machine = new CalletorFiniteStateMatchine<ExampleStateId>(ExampleStateId.Idle,
                new List<ICalletorState<ExampleStateId>> { new LoggedState(ExampleStateId.Idle), new LoggedState(ExampleStateId.Play) });
            mPooled = new ObjectPoolContainer<GameObject> { Item = _Item };
        }

        public void ChangeState(ExampleStateId id)
        {
            Machine.ChangeState(id);
        }

        public void UpdateState()
        {
            Machine.Update();
        }

        public void Consume()
        {
            mPooled.Consume();
            Debug.Log("pool consumed " + mPooled.Item.name + ", used " + mPooled.Used);
        }

        public void Release()
        {
            mPooled.Release();
            Debug.Log("pool released " + mPooled.Item.name + ", used " + mPooled.Used);
        }
    }

    public static class StateMachineTest
    {
        public const string Name = "StateMachineTest";

        public static void Register()
        {
            SceneRegistry.AddPart(Name, 0, () =>
            {
                GameObject root = Build.Go(Name);
                ExampleState idle = Build.Go("Idle", root.transform, typeof(ExampleState)).GetComponent<ExampleState>();
                Build.Go("Play", root.transform, typeof(ExampleState)).GetComponent<ExampleState>()._Id = ExampleStateId.Play;
                Build.Set(root.AddComponent<ExampleStateMachine>(), "_StartingContext", idle);
                GameObject example = Build.Go("SellaLixExample", root.transform, typeof(SellaLixExample));
                Build.Set(example.GetComponent<SellaLixExample>(), "_Item", Build.Go("PooledItem", example.transform));
            });
        }
    }
}
