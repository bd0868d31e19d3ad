// Stand-in for UniTask (Cysharp.Threading.Tasks): Delay only, resumed by the engine's frame loop once
// that much frame time has passed.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public struct UniTask
    {
        private float _seconds;

        /// <summary>
        /// Unlike UniTask, this Delay takes no cancellation token or timing options; it waits on
        /// PlayerLoop's frame clock.
        /// </summary>
        public static UniTask Delay(TimeSpan delayTimeSpan)
        {
            return new UniTask { _seconds = (float)delayTimeSpan.TotalSeconds };
        }

        public Awaiter GetAwaiter() => new Awaiter(_seconds);

        public struct Awaiter : INotifyCompletion
        {
            private readonly float _seconds;
            public Awaiter(float seconds) => _seconds = seconds;
            public bool IsCompleted => false;
            public void GetResult() { }
            public void OnCompleted(Action continuation) => PlayerLoop.Start(null, Resume(_seconds, continuation));

            private static IEnumerator Resume(float seconds, Action continuation)
            {
                yield return new WaitForSeconds(seconds);
                continuation();
            }
        }
    }
}
