/*
 * State-machine contracts. States carry an enum type and an id and run through Start, Run and End.
 * A queue runs its current state and appends, pushes or pops states, and a transition links a
 * previous and a next state.
 */
namespace prironor.st {
    public interface ImtState {
        System.Enum Type { get; set; }
        int ID { get; set; }

        void Start();
        void Run();
        void End();
    }

    public interface ImtStateQueue {
        ImtState CurrentState { get; }

        void Run();
        void Append(ImtState state);
        void Push(ImtState state);
        void Pop();
    }

    public interface ImtStateTransition {
        ImtState StatePrev { get; set; }
        ImtState StateNext { get; set; }
        bool IsEnd { get; set; }

        void Start();
        void Run();
    }
}
