// Stand-in for UniTask (Cysharp.Threading.Tasks), which no registry here serves: Delay's
// continuation runs in the engine stand-in's frame step once the clock has passed the delay.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public readonly struct UniTask
    {
        readonly double seconds;

        UniTask(double seconds) => this.seconds = seconds;

        public static UniTask Delay(TimeSpan delayTimeSpan) => new UniTask(delayTimeSpan.TotalSeconds);

        public Awaiter GetAwaiter() => new Awaiter(seconds);

        public readonly struct Awaiter : INotifyCompletion
        {
            readonly double seconds;

            internal Awaiter(double seconds) => this.seconds = seconds;

            public bool IsCompleted => false;

            public void GetResult()
            {
            }

            public void OnCompleted(Action continuation) => Engine.After(seconds, continuation);
        }
    }
}
