// Stand-in for Unity's MonoBehaviour: holds its coroutines, which EngineLoop runs one step a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool started;
        private readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>
        /// Runs the routine to its first yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            coroutines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// A routine that waits on an AsyncOperation resumes once it is done; any other yield waits one
        /// frame. As in Unity, an exception is logged and ends the routine.
        /// </summary>
        internal void StepCoroutines()
        {
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                AsyncOperation operation = routine.Current as AsyncOperation;
                if (operation == null || operation.isDone)
                {
                    Step(routine);
                }
            }
        }

        private void Step(IEnumerator routine)
        {
            bool running = false;
            try
            {
                running = routine.MoveNext();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
            if (!running)
            {
                coroutines.Remove(routine);
            }
        }
    }
}
