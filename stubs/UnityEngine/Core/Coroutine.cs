// Stand-in for Unity's coroutine types (the engine is not on this machine).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine inner, waiter; // the coroutine this one waits for / the one waiting for this
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }
}
