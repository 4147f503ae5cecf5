/*
 * Action contract with Start, Update and End steps, started and ended flags, an EVENT or COMMAND
 * type, and listeners told through OnEventEnd.
 */
namespace prironor.act {
    public enum eActionType {
        EVENT = 0,
        COMMAND,
    }

    public interface ImtActionListener {
        void OnEventEnd(ImtAction caller);
    }

    public interface ImtAction {
        bool IsStarted { get; }
        bool IsEnd { get; }
        eActionType Type { get; }

        void Start();
        void End();
        void Update();
        void SetListener(ImtActionListener listener);
        void AddListener(ImtActionListener listener);
    }
}
