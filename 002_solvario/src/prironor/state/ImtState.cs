/*
 * State contract exposing id, name, elapsed time and transition list, with Start, Run, End and an
 * IsEnd check.
 */
using System.Collections.Generic;

namespace prironor.state {
    public interface ImtState {
        int Id { get; }
        string Name { get; }
        float TimeElapsed { get; }
        List<BelvevexStateTransition> Transitions { get; }

        void Start();
        void Run();
        void End();
        bool IsEnd();
    }
}
