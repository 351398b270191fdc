// Stand-in for Unity's player loop: the host calls RunFrame once a frame, Pause and Quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly Queue<Action> nextFrame = new Queue<Action>();

        /// <summary>
        /// Delivers the messages posted since the last frame, then sends Start to new behaviours,
        /// Update to all and steps their coroutines.
        /// </summary>
        public static void RunFrame()
        {
            Action[] posted = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action message in posted)
            {
                message();
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Send(behaviour, "Update");
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.StepCoroutines();
            }
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Send(behaviour, "OnApplicationPause", paused);
            }
        }

        /// <summary>
        /// Sends OnApplicationQuit, then destroys every object.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Send(behaviour, "OnApplicationQuit");
            }
            foreach (GameObject gameObject in GameObject.scene)
            {
                Object.Destroy(gameObject);
            }
            GameObject.scene.Clear();
        }

        internal static void Post(Action message)
        {
            nextFrame.Enqueue(message);
        }

        /// <summary>
        /// Calls the named method of the component if it has one, with the arguments only where the
        /// method takes them, as Unity's messages do.
        /// </summary>
        internal static void Send(Component target, string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && target != null)
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
        }

        /// <summary>
        /// The behaviours of objects not destroyed, on the named object only where a name is given.
        /// </summary>
        internal static List<MonoBehaviour> Behaviours(string objectName = null)
        {
            return GameObject.scene
                .Where(o => objectName == null || o.name == objectName)
                .SelectMany(o => o.components)
                .OfType<MonoBehaviour>()
                .Where(b => b != null)
                .ToList();
        }
    }
}
