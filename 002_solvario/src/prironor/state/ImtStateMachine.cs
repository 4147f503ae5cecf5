/*
 * A state machine contract: switch states by object, id or index, and set or test string-named
 * flags and triggers.
 */
namespace prironor.state
{
    public interface ImtStateMachine
    {
        void Run();
    
        void SwitchState(ImtState state);
        void SwitchState(int id);
        void SwitchStateIdx(int idx);

        void SetFlag(string flag);
        void SetTrigger(string trigger);

        bool CheckFlag(string flag);
        bool CheckTrigger(string trigger);
    }
}
