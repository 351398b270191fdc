// Stand-in for the Java side of the Unity player: the activity, and messages back to the engine.
namespace UnityEngine.Android
{
    internal class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();

        /// <summary>
        /// Calls the method on the named object's behaviours at the next frame.
        /// </summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            EngineLoop.Post(delegate
            {
                foreach (MonoBehaviour behaviour in EngineLoop.Behaviours(objectName))
                {
                    EngineLoop.Send(behaviour, methodName, message);
                }
            });
        }
    }

    internal class Activity
    {
        public Activity getApplicationContext()
        {
            return this;
        }

        public void runOnUiThread(AndroidJavaRunnable runnable)
        {
            runnable();
        }
    }
}
