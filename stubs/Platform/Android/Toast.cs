// Stand-in for android.widget.Toast and java.lang.String: a shown toast prints its text.
using System;

namespace UnityEngine.Android
{
    internal class Toast
    {
        public static readonly int LENGTH_SHORT = 0;
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Duration is ignored here, unlike Android, where it sets display time.
        /// </summary>
        public static Toast makeText(Activity context, JavaString text, int duration)
        {
            return new Toast(text.value);
        }

        public void show()
        {
            Console.WriteLine("Toast: " + text);
        }
    }

    internal class JavaString
    {
        public readonly string value;

        public JavaString(string value)
        {
            this.value = value;
        }
    }
}
